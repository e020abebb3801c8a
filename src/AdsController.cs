/*
 * Keeps four slots each of billboard, interactive and non-interactive interstitial ad records,
 * persisted through PlayerPrefs2. It loads server ad data and a shared texture atlas for the
 * billboard material. Start restores the records and then polls processAds every half second.
 * processAds is a state machine that runs only while the game is paused. It fetches a server
 * timestamp and refetches the ad data only when that timestamp differs from the stored one. It
 * always fetches the atlas. The coroutines report back through the three state ints, where 1 is
 * success and -1 is failure. getInGameAd and incrementInGameAdImpressions then pick billboard ads
 * and count their impressions.
 */
using UnityEngine;
using System.Collections;

public class AdsController : MonoBehaviour
{
		/// <summary>
		/// Slot count for each record array. It also sets the range of slot indices i used in the
		/// PlayerPrefs2 keys, "Ad_&lt;Field&gt;_&lt;type&gt;_&lt;i&gt;".
		/// </summary>
		public const int iTotalAdRecords = 4;
		public Material billboardAdsMaterial;
		
		/// <summary>
		/// Only the billboard array is filled from the server, and only it is read by getInGameAd.
		/// The two interstitial arrays are restored from stored values only.
		/// </summary>
		private AdData[] billboardAdRecords;
		private AdData[] intInterAdRecords;
		private AdData[] nonIntInterAdRecords;
		
		/// <summary>
		/// Each of these is 0 while pending, 1 on success and -1 on failure. processAds advances
		/// only on 1, and isCompleteAdsDataAvailable needs both the data and the atlas states at 1.
		/// </summary>
		private int iServerTimeStampState;
		private int iServerAdsDataState;
		private int iServerAtalsState;
		
		private string timeStamp;
		private bool bServerAdDataUpdated;
		
		/// <summary>
		/// Step of the processAds state machine. It runs from 1 up to 7, and 0 means done.
		/// </summary>
		private int AdsProcessState;
		
		private Texture2D t2DAdAtlas;
		private byte[] byteAdAtlas;
		
		private InGameController hInGameController;

		/// <summary>
		/// Needs a GameObject named "Player" with an InGameController, because processAds calls it
		/// on every poll.
		/// </summary>
		private void Start ()
		{
				hInGameController = GameObject.Find ("Player").GetComponent<InGameController> ();
				billboardAdRecords = new AdData[iTotalAdRecords];
				intInterAdRecords = new AdData[iTotalAdRecords];
				nonIntInterAdRecords = new AdData[iTotalAdRecords];
				
				iServerAtalsState = 0;
				iServerAdsDataState = 0;
				iServerTimeStampState = 0;
				// The stored records and the timestamp they came with.
				initAdRecords ();
				bServerAdDataUpdated = false;
				
				// Saves the defaults that initAdRecords wrote for any missing keys, so the next
				// launch finds every key present.
				PlayerPrefs2.save ();
				
				AdsProcessState = 1;
		    
				// Starts polling immediately and then every 0.5 seconds. processAds cancels this
				// repeat once it reaches state 7.
				InvokeRepeating ("processAds", 0.0f, 0.5f);
		}
		
		public void launchGame ()
		{
		}
		
		/// <summary>
		/// Reads each stored value. Where a key is missing, it writes the default back: an empty
		/// timestamp, or 0 for every record field. Because the empty timestamp differs from any
		/// server reply, a first launch always fetches the data.
		/// </summary>
		private void initAdRecords ()
		{
				if (PlayerPrefs2.hasKey ("AdTimeStamp"))
						timeStamp = PlayerPrefs2.getString ("AdTimeStamp");
				else {
						timeStamp = string.Empty;
						PlayerPrefs2.setString ("AdTimeStamp", timeStamp);
				}

				// For each slot i from 0 to 3, it sets the type first, because every key includes
				// (int)adType. That gives 3 arrays times 4 slots times 5 fields, or 60 keys.
				for (int i = 0; i < iTotalAdRecords; i++) {
						billboardAdRecords [i].adType = AdType.Billboard;
						if (PlayerPrefs2.hasKey ("Ad_ID_" + (int)billboardAdRecords [i].adType + "_" + i))
								billboardAdRecords [i].ID = PlayerPrefs2.getInt ("Ad_ID_" + (int)billboardAdRecords [i].adType + "_" + i);
						else {
								billboardAdRecords [i].ID = 0;
								PlayerPrefs2.setInt ("Ad_ID_" + (int)billboardAdRecords [i].adType + "_" + i, billboardAdRecords [i].ID);
						}

						if (PlayerPrefs2.hasKey ("Ad_MinImp_" + (int)billboardAdRecords [i].adType + "_" + i))
								billboardAdRecords [i].minImpressions = PlayerPrefs2.getInt ("Ad_MinImp_" + (int)billboardAdRecords [i].adType + "_" + i);
						else {
								billboardAdRecords [i].minImpressions = 0;
								PlayerPrefs2.setInt ("Ad_MinImp_" + (int)billboardAdRecords [i].adType + "_" + i, billboardAdRecords [i].minImpressions);
						}

						if (PlayerPrefs2.hasKey ("Ad_MaxImp_" + (int)billboardAdRecords [i].adType + "_" + i))
								billboardAdRecords [i].maxImpressions = PlayerPrefs2.getInt ("Ad_MaxImp_" + (int)billboardAdRecords [i].adType + "_" + i);
						else {
								billboardAdRecords [i].maxImpressions = 0;
								PlayerPrefs2.setInt ("Ad_MaxImp_" + (int)billboardAdRecords [i].adType + "_" + i, billboardAdRecords [i].maxImpressions);
						}

						if (PlayerPrefs2.hasKey ("Ad_RecImp_" + (int)billboardAdRecords [i].adType + "_" + i))
								billboardAdRecords [i].recordedImpressions = PlayerPrefs2.getInt ("Ad_RecImp_" + (int)billboardAdRecords [i].adType + "_" + i);
						else {
								billboardAdRecords [i].recordedImpressions = 0;
								PlayerPrefs2.setInt ("Ad_RecImp_" + (int)billboardAdRecords [i].adType + "_" + i, billboardAdRecords [i].recordedImpressions);
						}

						if (PlayerPrefs2.hasKey ("Ad_AtlasIndex_" + (int)billboardAdRecords [i].adType + "_" + i))
								billboardAdRecords [i].altasIndex = PlayerPrefs2.getInt ("Ad_AtlasIndex_" + (int)billboardAdRecords [i].adType + "_" + i);
						else {
								billboardAdRecords [i].altasIndex = 0;
								PlayerPrefs2.setInt ("Ad_AtlasIndex_" + (int)billboardAdRecords [i].adType + "_" + i, billboardAdRecords [i].altasIndex);
						}

						intInterAdRecords [i].adType = AdType.InteractiveInterstitial;
						if (PlayerPrefs2.hasKey ("Ad_ID_" + (int)intInterAdRecords [i].adType + "_" + i))
								intInterAdRecords [i].ID = PlayerPrefs2.getInt ("Ad_ID_" + (int)intInterAdRecords [i].adType + "_" + i);
						else {
								intInterAdRecords [i].ID = 0;
								PlayerPrefs2.setInt ("Ad_ID_" + (int)intInterAdRecords [i].adType + "_" + i, intInterAdRecords [i].ID);
						}

						if (PlayerPrefs2.hasKey ("Ad_MinImp_" + (int)intInterAdRecords [i].adType + "_" + i))
								intInterAdRecords [i].minImpressions = PlayerPrefs2.getInt ("Ad_MinImp_" + (int)intInterAdRecords [i].adType + "_" + i);
						else {
								intInterAdRecords [i].minImpressions = 0;
								PlayerPrefs2.setInt ("Ad_MinImp_" + (int)intInterAdRecords [i].adType + "_" + i, intInterAdRecords [i].minImpressions);
						}

						if (PlayerPrefs2.hasKey ("Ad_MaxImp_" + (int)intInterAdRecords [i].adType + "_" + i))
								intInterAdRecords [i].maxImpressions = PlayerPrefs2.getInt ("Ad_MaxImp_" + (int)intInterAdRecords [i].adType + "_" + i);
						else {
								intInterAdRecords [i].maxImpressions = 0;
								PlayerPrefs2.setInt ("Ad_MaxImp_" + (int)intInterAdRecords [i].adType + "_" + i, intInterAdRecords [i].maxImpressions);
						}
			
						if (PlayerPrefs2.hasKey ("Ad_RecImp_" + (int)intInterAdRecords [i].adType + "_" + i))
								intInterAdRecords [i].recordedImpressions = PlayerPrefs2.getInt ("Ad_RecImp_" + (int)intInterAdRecords [i].adType + "_" + i);
						else {
								intInterAdRecords [i].recordedImpressions = 0;
								PlayerPrefs2.setInt ("Ad_RecImp_" + (int)intInterAdRecords [i].adType + "_" + i, intInterAdRecords [i].recordedImpressions);
						}
			
						if (PlayerPrefs2.hasKey ("Ad_AtlasIndex_" + (int)intInterAdRecords [i].adType + "_" + i))
								intInterAdRecords [i].altasIndex = PlayerPrefs2.getInt ("Ad_AtlasIndex_" + (int)intInterAdRecords [i].adType + "_" + i);
						else {
								intInterAdRecords [i].altasIndex = 0;
								PlayerPrefs2.setInt ("Ad_AtlasIndex_" + (int)intInterAdRecords [i].adType + "_" + i, intInterAdRecords [i].altasIndex);
						}
			
			
			
			
						nonIntInterAdRecords [i].adType = AdType.NonInteractiveInterstitial;
						if (PlayerPrefs2.hasKey ("Ad_ID_" + (int)nonIntInterAdRecords [i].adType + "_" + i))
								nonIntInterAdRecords [i].ID = PlayerPrefs2.getInt ("Ad_ID_" + (int)nonIntInterAdRecords [i].adType + "_" + i);
						else {
								nonIntInterAdRecords [i].ID = 0;
								PlayerPrefs2.setInt ("Ad_ID_" + (int)nonIntInterAdRecords [i].adType + "_" + i, nonIntInterAdRecords [i].ID);
						}

						if (PlayerPrefs2.hasKey ("Ad_MinImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i))
								nonIntInterAdRecords [i].minImpressions = PlayerPrefs2.getInt ("Ad_MinImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i);
						else {
								nonIntInterAdRecords [i].minImpressions = 0;
								PlayerPrefs2.setInt ("Ad_MinImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i, nonIntInterAdRecords [i].minImpressions);
						}
			
						if (PlayerPrefs2.hasKey ("Ad_MaxImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i))
								nonIntInterAdRecords [i].maxImpressions = PlayerPrefs2.getInt ("Ad_MaxImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i);
						else {
								nonIntInterAdRecords [i].maxImpressions = 0;
								PlayerPrefs2.setInt ("Ad_MaxImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i, nonIntInterAdRecords [i].maxImpressions);
						}

						if (PlayerPrefs2.hasKey ("Ad_RecImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i))
								nonIntInterAdRecords [i].recordedImpressions = PlayerPrefs2.getInt ("Ad_RecImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i);
						else {
								nonIntInterAdRecords [i].recordedImpressions = 0;
								PlayerPrefs2.setInt ("Ad_RecImp_" + (int)nonIntInterAdRecords [i].adType + "_" + i, nonIntInterAdRecords [i].recordedImpressions);
						}

						if (PlayerPrefs2.hasKey ("Ad_AtlasIndex_" + (int)nonIntInterAdRecords [i].adType + "_" + i))
								nonIntInterAdRecords [i].altasIndex = PlayerPrefs2.getInt ("Ad_AtlasIndex_" + (int)nonIntInterAdRecords [i].adType + "_" + i);
						else {
								nonIntInterAdRecords [i].altasIndex = 0;
								PlayerPrefs2.setInt ("Ad_AtlasIndex_" + (int)nonIntInterAdRecords [i].adType + "_" + i, nonIntInterAdRecords [i].altasIndex);
						}
				}
		}
		
		/// <summary>
		/// Advances at most one state per call, so a full run takes several half-second polls. A
		/// state set to -1 never advances, which leaves the poll waiting in state 2, 5 or 6 until
		/// the object stops.
		/// </summary>
		void processAds ()
		{
				// Works only while InGameController reports the game as paused. While play runs,
				// every call returns without doing anything.
				if (!hInGameController.isGamePaused ())
						return;

				if (AdsProcessState == 1) {
						getAdTimeStampFromServer ();
						AdsProcessState = 2;
				} else if (AdsProcessState == 2) {
						// Waits for the timestamp coroutine. Before that step reaches 1,
						// updateTimeStamp has already set bServerAdDataUpdated.
						if (iServerTimeStampState == 1)
								AdsProcessState = 3;
				} else if (AdsProcessState == 3) {                  //Check if data should be retrieved from server
						if (bServerAdDataUpdated)							//Data needs to be retrieved
								AdsProcessState = 4;
						else {										        //Stored data is current: only the atlas is fetched
								// The stored records count as current data, so the data state is
								// set to 1 directly. Only the atlas is downloaded, and the machine
								// skips to waiting on the atlas in state 6.
								iServerAdsDataState = 1;
								StartCoroutine ("getAdsAtlasRoutine");
								AdsProcessState = 6;
						}
				} else if (AdsProcessState == 4) {                  //Get ad data from server
						getAdsDataFromServer ();
						AdsProcessState = 5;
				} else if (AdsProcessState == 5) {
						// The data and atlas downloads run side by side. States 5 and 6 need both
						// to report success before the machine reaches 7.
						if (iServerAdsDataState == 1)
								AdsProcessState = 6;
				} else if (AdsProcessState == 6) {
						if (iServerAtalsState == 1)
								AdsProcessState = 7;
				} else if (AdsProcessState == 7) {
						// Resets the state and stops the repeat, so the sequence runs once per
						// Start.
						AdsProcessState = 0;
						CancelInvoke ("processAds");
				}
		}
		
		/// <summary>
		/// Builds one string per record type in the form "ID,recordedImpressions|" for each slot.
		/// The trailing '|' is then trimmed, so four billboard slots give
		/// "id0,n0|id1,n1|id2,n2|id3,n3".
		/// </summary>
		public void sendAdsDataToServer ()
		{
				string paramBillboard = string.Empty;
				string paramIntInter = string.Empty;
				string paramNonIntInter = string.Empty;
				
				
				for (int i = 0; i < iTotalAdRecords; i++) {
						paramBillboard = paramBillboard + billboardAdRecords [i].ID + "," + billboardAdRecords [i].recordedImpressions + "|";
						
						paramIntInter = paramIntInter + intInterAdRecords [i].ID + "," + intInterAdRecords [i].recordedImpressions + "|";
						
						paramNonIntInter = paramNonIntInter + nonIntInterAdRecords [i].ID + "," + nonIntInterAdRecords [i].recordedImpressions + "|";
				}
				paramBillboard = paramBillboard.TrimEnd ('|');
				paramIntInter = paramIntInter.TrimEnd ('|');
				paramNonIntInter = paramNonIntInter.TrimEnd ('|');
		}
		
		/// <summary>
		/// Waits for the request to finish, then logs the URL on success or the error text on
		/// failure, to both Debug and ProdDebug.
		/// </summary>
		private IEnumerator sendDataToServerRoutine (WWW form)
		{
				yield return form;
				if (form.error == null) {
						Debug.Log ("Data pushed to server: " + form.url);
						ProdDebug.Log ("Data pushed to server: " + form.url, LogMode.Prod);
				} else {
						Debug.Log ("Error pusing data to server: " + form.error);
						ProdDebug.Log ("Error pusing data to server: " + form.error, LogMode.Prod);
				}
		}
		
		/// <summary>
		/// The check and the loop below use the same filter: type is Billboard and recorded
		/// impressions are below the maximum. A passing check therefore guarantees at least one
		/// candidate for the random pick.
		/// </summary>
		public AdData getInGameAd ()
		{
				if (!isInGameAdsAvailable ())
						return new AdData ();		//No active ad for in game availble. -1 will be displayed

				System.Collections.Generic.List<AdData> billBoardtemp = new System.Collections.Generic.List<AdData> ();

				for (int i = 0; i < billboardAdRecords.Length; i++) {
						if (billboardAdRecords [i].adType == AdType.Billboard && (billboardAdRecords [i].recordedImpressions < billboardAdRecords [i].maxImpressions)) {
								billBoardtemp.Add (billboardAdRecords [i]);
						}
				}

				// The integer form of Random.Range excludes its upper bound. For 3 candidates it
				// returns 0, 1 or 2, each of which is a valid index.
				return billBoardtemp [Random.Range (0, billBoardtemp.Count)];
		}

		/// <summary>
		/// Updates only the first slot whose ID matches, and saves its new count right away. The
		/// result is true when that slot has reached its maximum. An ID with no match leaves every
		/// record unchanged and returns false.
		/// </summary>
		public bool incrementInGameAdImpressions (int ID)
		{
				int i = 0;
				bool maxImpressionsReached = false;
		
				for (i = 0; i < billboardAdRecords.Length; i++) {
						if (billboardAdRecords [i].ID == ID) {
								billboardAdRecords [i].recordedImpressions++;
				
								PlayerPrefs2.setInt ("Ad_RecImp_" + (int)billboardAdRecords [i].adType + "_" + i, billboardAdRecords [i].recordedImpressions);
								// The count can exceed maxImpressions, so this uses >= rather than
								// ==. For example, with a maximum of 5, the fifth impression gives
								// 5 >= 5 and returns true.
								if (billboardAdRecords [i].recordedImpressions >= billboardAdRecords [i].maxImpressions)
										maxImpressionsReached = true;
								else//IMP
										maxImpressionsReached = false;
				
								break;
						}
				}
				return maxImpressionsReached;
		}
		
		/// <summary>
		/// Starts both downloads together. Each one sets its own state flag, and processAds waits
		/// for both.
		/// </summary>
		private void getAdsDataFromServer ()
		{
				StartCoroutine ("getAdsAtlasRoutine");
				StartCoroutine ("getAdsDataRoutine");
		}
		
		private void forceStopAdDataRetrieval ()
		{
				StopCoroutine ("getAdsAtlasRoutine");
				StopCoroutine ("getAdsDataRoutine");
		}
		
		/// <summary>
		/// The downloaded texture goes straight onto the billboard material's _MainTex. Each
		/// record's altasIndex refers to a part of this atlas.
		/// </summary>
		private IEnumerator getAdsAtlasRoutine ()
		{
				 string path = @"http://ads.example/rsr/ads/mergedAds/mergedAd.jpg";
			 

				WWW adAtlas = new WWW (path);
				
				yield return adAtlas;
				
				if (adAtlas.error == null) {
						t2DAdAtlas = adAtlas.texture;
						byteAdAtlas = t2DAdAtlas.EncodeToPNG ();
						billboardAdsMaterial.SetTexture("_MainTex", t2DAdAtlas);
						
						// Set only after the texture has been assigned, so
						// isCompleteAdsDataAvailable never reports true while the material still
						// lacks the atlas.
						iServerAtalsState = 1;
						
						ProdDebug.Log ("Ad Information retrieved.", LogMode.Prod);
				} else {
						Debug.Log (adAtlas.error);
						iServerAtalsState = -1;
				}
		}
		
		/// <summary>
		/// Parses the reply as rows split by '|'. Each row's fields, split by ',', are ID, minimum
		/// impressions, maximum impressions, type number, URL and atlas index. The values overwrite
		/// billboard slots in order.
		/// </summary>
		private IEnumerator getAdsDataRoutine ()
		{
			
				 string path = @"http://ads.example/rsr/ads/getAdsData.php";
			  
				
				WWW adData = new WWW (path);
				
				yield return adData;
				
				if (adData.error == null) {
						string dataString = adData.text;
						
					
						string[] currentAdRows = dataString.Split ('|');
			
						// At most four rows are used, one per slot. Extra rows are ignored, and
						// slots beyond the last row keep their earlier values.
						for(int i = 0; i < currentAdRows.Length && i < billboardAdRecords.Length;i++)//row
						{
							string[]rowFields=currentAdRows[i].Split(',');
							// A row with fewer than six fields leaves its slot unchanged. A
							// non-numeric field makes int.Parse throw, which ends the coroutine
							// before the data state is set.
							if (rowFields.Length < 6)
								continue;
							billboardAdRecords[i].ID = int.Parse(rowFields[0]);
							billboardAdRecords[i].minImpressions=int.Parse(rowFields[1]);
							billboardAdRecords[i].maxImpressions=int.Parse(rowFields[2]);
							// The type comes from the server. A slot given a non-Billboard type is
							// skipped by getInGameAd and isInGameAdsAvailable, and its keys below
							// use that type's number.
							billboardAdRecords[i].adType=(AdType)int.Parse(rowFields[3]);
							billboardAdRecords[i].URL=rowFields[4];
							billboardAdRecords[i].altasIndex=int.Parse(rowFields[5]);
							PlayerPrefs2.setInt ("Ad_ID_" + (int)billboardAdRecords[i].adType + "_" + i, billboardAdRecords[i].ID);
							PlayerPrefs2.setInt ("Ad_MinImp_" + (int)billboardAdRecords[i].adType + "_" + i, billboardAdRecords[i].minImpressions);
							PlayerPrefs2.setInt ("Ad_MaxImp_" + (int)billboardAdRecords[i].adType + "_" + i, billboardAdRecords[i].maxImpressions);
							PlayerPrefs2.setInt ("Ad_AtlasIndex_" + (int)billboardAdRecords[i].adType + "_" + i, billboardAdRecords[i].altasIndex);
							
							// New server data restarts the impression count at 0 for each updated
							// slot.
							billboardAdRecords[i].recordedImpressions=0;	
							
							PlayerPrefs2.setInt ("Ad_RecImp_" + (int)billboardAdRecords[i].adType + "_" + i, billboardAdRecords[i].recordedImpressions);
						
						
						}
						// The timestamp is saved only here, after a successful parse. If the data
						// download fails, the next launch still sees a different timestamp and
						// fetches again.
						iServerAdsDataState = 1;
						// The records are kept with the timestamp they belong to.
						PlayerPrefs2.setString ("AdTimeStamp", timeStamp);
						PlayerPrefs2.save ();
			
				}
				else {
						Debug.Log (adData.error);
						iServerAdsDataState = -1;
				}
		}
		
		public void getAdTimeStampFromServer ()
		{
				StartCoroutine ("getAdTimeStampFromServerRoutine");
		}
		
		private IEnumerator getAdTimeStampFromServerRoutine ()
		{
			
				
				
				 string path = @"http://ads.example/rsr/ads/getCurrentTimeStamp.php";
			
				WWW response = new WWW (path);
				
				yield return response;
				
				// updateTimeStamp must run before the state becomes 1, because state 2 moves to
				// state 3 and reads bServerAdDataUpdated as soon as it sees 1.
				if (response.error == null)
				{
						updateTimeStamp (response.text);
						iServerTimeStampState = 1;
				} else if (response.error != null)
				{
						UnityEngine.Debug.Log ("Time Stamp not returned from server: " + response.error);
						ProdDebug.Log ("Time Stamp not returned from server: " + response.error, LogMode.Prod);
						iServerTimeStampState = -1;
				}
		}
		
		private void updateTimeStamp (string returnedTimeStamp)
		{
				// timeStamp starts as the stored one (empty on a first launch), so a reply that
				// differs marks the data as changed.
				if (returnedTimeStamp != timeStamp)
						bServerAdDataUpdated = true;
				timeStamp = returnedTimeStamp;
		}
		
		/// <summary>
		/// Returns false until both the data and the atlas states are 1, even when stored records
		/// would qualify. After that it returns true if any Billboard slot still has recorded
		/// impressions below its maximum.
		/// </summary>
		public bool isInGameAdsAvailable ()
		{
				if (billboardAdRecords == null || !isCompleteAdsDataAvailable ())
						return(false);
				
				bool activeAdAvailable = false;
				for (int i = 0; i < billboardAdRecords.Length; i++) {
						if (billboardAdRecords [i].adType == AdType.Billboard && billboardAdRecords [i].recordedImpressions < billboardAdRecords [i].maxImpressions) {
								activeAdAvailable = true;
								break;
						}
				}
				
				return(activeAdAvailable);
		}
		
		private bool isCompleteAdsDataAvailable ()
		{
				return(iServerAdsDataState == 1 && iServerAtalsState == 1);
		}
}
