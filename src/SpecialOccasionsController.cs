/*
 * Decides which dated special occasions are active today and shows the matching title sprite.
 * Start sizes a flag array to the number of SpecialOccasions values, then Init fills one flag per
 * value from calculateOccasionStatus and picks the QuaidDay or the normal title from the QuaidDay
 * flag. Other code reads the flags through isOccasionActive, which works only after Start has
 * allocated the array.
 */
using System;
using UnityEngine;


public class SpecialOccasionsController : MonoBehaviour
{
	public UISprite uisNormalTitleImage;
	public UISprite uisQuaidDayTitleImage;
	
	private int specialOccasionsCount;
	private bool[] specialOccasionsStatusArray;
	

	
	//QuaidDay
	DateTime startDateQuaidDay = new DateTime(2014, 12, 25);
	DateTime endDateQuaidDay = new DateTime(2014, 12, 31);
	
	//EidFitr2014
	DateTime startDateEidFitr2014 = new DateTime(2015, 7, 13);
	DateTime endDateEidFitr2014 = new DateTime (2015, 7, 31);
	
	//Ramazan2016
	DateTime startDateRamazan2016 = new DateTime(2016, 6, 6);
	DateTime endDateRamazan2016 = new DateTime(2016, 6, 30);
	
	//EidFitr2016
	DateTime startDateEidFitr2016 = new DateTime(2016, 7, 5);
	DateTime endDateEidFitr2016 = new DateTime (2016, 7, 17);
	
	void Start ()
	{
		specialOccasionsCount = Enum.GetValues(typeof(SpecialOccasions)).Length;		
		specialOccasionsStatusArray = new bool[specialOccasionsCount];
		
		Init();
	}
	
	public void Init()
	{
		// Index i is cast straight to the enum, so slot i holds the flag for the member whose
		// underlying value is i. Calling Init again re-checks every flag against the current date.
		for(int i = 0; i < specialOccasionsStatusArray.Length; i++)
		{
			specialOccasionsStatusArray[i] = calculateOccasionStatus((SpecialOccasions)i);
		}
		
		bool currentSpecialOccasionStatus = specialOccasionsStatusArray[(int)SpecialOccasions.QuaidDay];
		uisNormalTitleImage.enabled = !currentSpecialOccasionStatus;
		uisQuaidDayTitleImage.enabled = currentSpecialOccasionStatus;
	}
	
	/// <summary>
	/// Reads the flag cached by the last Init, not the current date.
	/// </summary>
	public bool isOccasionActive(SpecialOccasions givenOccasion)
	{
		return specialOccasionsStatusArray[(int)givenOccasion];
	}
	
	
	
	bool calculateOccasionStatus(SpecialOccasions givenOccasion)
	{
		// None always counts as active.
		if(givenOccasion == SpecialOccasions.None)
		{
			return true;
		}
		else if (givenOccasion == SpecialOccasions.QuaidDay)
		{
			// Year and month are checked before the day range, so this occasion can be active only
			// within that one year and month.
			if(System.DateTime.Now.Year == 2014)
			{
				if(System.DateTime.Now.Month == 12)
				{
					if(System.DateTime.Now.Date >= startDateQuaidDay.Date)
					{
						if(System.DateTime.Now.Date <= endDateQuaidDay.Date)
						{
							return true;
						}
					}
				}
			}
		}
		else if (givenOccasion == SpecialOccasions.EidFitr2014) 
		{
			// DateTime.Today and the stored bounds both carry a midnight time, so both the start
			// day and the end day count as active.
			if (System.DateTime.Today >= startDateEidFitr2014 && System.DateTime.Today <= endDateEidFitr2014) 
			{
				return true;
			}
		}
		else if (givenOccasion == SpecialOccasions.Ramazan2016)
		{
			if (System.DateTime.Today >= startDateRamazan2016 && System.DateTime.Today <= endDateRamazan2016)
			{
				 return true;
			}
		}
		else if (givenOccasion == SpecialOccasions.EidFitr2016)
		{
			if (System.DateTime.Today >= startDateEidFitr2016 && System.DateTime.Today <= endDateEidFitr2016)
			{
				 return true;
			}
		}
		return false;
	}
}
