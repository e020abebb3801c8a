/*
 * Plain data record for one mission's text, type, progress and status flags.
 */
using UnityEngine;

public class MissionDetail {
	public string description;
	public int totalCount;
	public int progressCount;
	public MissionTypes type;
	public bool  bComplete;	
	public bool expired;
}
