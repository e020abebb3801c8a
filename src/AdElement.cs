using UnityEngine;

/// <summary>
/// This component is attached to each billboard for ads in the game world
/// </summary>
public class AdElement : MonoBehaviour 
{
	public GameObject[] billboardAds; //these two are set here in the editor, so if more ads should be supported, we need to update the array
	
	private AdData adData; //ad colums for sql: id~type~priority~destination_url~image_url~used~serving-type~impressions"~activeimpressions
	private GameObject adPlane;
	private AdsController hAdsController;
	
	void Start()
	{
		this.hAdsController = GameObject.Find("Controllers").GetComponent<AdsController>();
	}
	
	//the controller sets the ad, so we know what to instantiate
	public void instantiateAdPlane(AdData data)
	{
		this.adData = data;
		
		//instantiate the ad plane, to make it a child of this object
		adPlane = GameObject.Instantiate(billboardAds[adData.altasIndex]);
		// Assigning parent keeps the world pose, so the local position, rotation and scale are set
		// only after parenting.
		adPlane.transform.parent = this.transform;
		
		//slight push to the front
		adPlane.transform.localPosition = new Vector3(0,0,0.05f);
		
		//do not transform the ad itself
		adPlane.transform.localRotation = Quaternion.identity;
		adPlane.transform.localScale = new Vector3(1,1,1);
	}
	
	//this is not used in on update anymore
	public void activateAd()
	{
		if (this.hAdsController == null)
		{	
			this.hAdsController = GameObject.Find("Controllers").GetComponent<AdsController>();
		}
		if (adPlane == null)
		{
			// The plane is built on first activation. This also sets adData, which the impression
			// count below reads.
			this.instantiateAdPlane(this.hAdsController.getInGameAd());
		}
		
		//character moved into this ad's tile, so count it as an impression, or stop displaying this ad, because it already reached the max number of impressions
		//and are there ads at all?
		if (!this.hAdsController.isInGameAdsAvailable())
		{
			// activateAd can run again for the same billboard, so SetActive is called only when
			// the state actually changes.
			if(adPlane.activeInHierarchy)
			{
				adPlane.SetActive(false);
			}
		}
		//are impressions active? for debugging ads
		else if(this.hAdsController.incrementInGameAdImpressions(this.adData.ID))
		{
			// A true result hides the plane but keeps it, so a later activation can show it again
			// without instantiating.
			this.deactivateAd();
		}
		//impressions are active, but this ad is not allowed to be disabled
		else
		{
			//if the ad has been enabled before, but was disabled now, due to some reason (character returning to the ship)
			if (!adPlane.activeInHierarchy)
			{
				adPlane.SetActive(true);
			}
		}
	}
	
	//dont destroy the ad, have it ready for fast access in on update
	public void deactivateAd()
	{
		// Precondition: adPlane must exist, because this dereferences it without a null check.
		if(adPlane.activeInHierarchy)
		{
			adPlane.SetActive(false);
		}
	}
	
	public bool isAdPlaneInstantiated()
	{
		// Unity's overloaded == also treats a destroyed plane as null.
		if(this.adPlane == null)
		{
			return false;
		}
		return true;
	}
}
