/*
 * Plays the "Idel" animation, then fires one of the triggers Anim1 to Anim3 after a random wait of
 * 10 to 19 whole seconds. It works through a shuffled list, so each trigger fires once before the
 * list is reshuffled. The MyExtensions Shuffle does the reordering in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BablooMenuAnim : MonoBehaviour
{
		Animator myAnimator;
		float time;
		List<int> randList;
		int randListIndex;
		int timeRangeMin=10;
		int timeRangeMax=20;
	
		int nextTime=1;
		// Use this for initialization
		void Start()
		{
				myAnimator=transform.GetComponent<Animator>();
				myAnimator.Play("Idel");
				// The integer form of Random.Range excludes its upper bound, so waits run from 10
				// to 19 seconds. Update fires only once the elapsed time is strictly greater than
				// that wait.
				nextTime=Random.Range(timeRangeMin,timeRangeMax);
				time=Time.time;

				fillRandList();
		}

		// Update is called once per frame
		void Update()
		{
				if(Time.time-time>nextTime)
				{
						time=Time.time;
						nextTime=Random.Range(timeRangeMin,timeRangeMax);
						myAnimator.SetTrigger("Anim"+randList[randListIndex]);
						randListIndex++;
						if(randListIndex>=randList.Count)
						{
								fillRandList();
						}
				}
		}
	
		/// <summary>
		/// Refills the list with 1, 2 and 3 in a new random order. The last trigger of one round
		/// can still be the first of the next.
		/// </summary>
		void fillRandList()
		{
				randListIndex=0;
				int totalAnimations=3;
				randList=new List<int>();
				randList.Clear();
				for(int i=0;i<totalAnimations;i++)
				{
						randList.Add(i+1);
				}
				randList.Shuffle();
		}

		public void resetToIdel()
		{
				myAnimator.SetTrigger("Idel");
		}
}

internal static class MyExtensions
{
		private static System.Random rand = new System.Random((int)Time.time);
		/// <summary>
		/// A Fisher–Yates shuffle. It walks n down from Count-1 to 1 and swaps position n with a
		/// random k between 0 and n, inclusive. The shared generator is seeded once from the whole
		/// seconds of Time.time when the class first initializes.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
				int n = list.Count;
				while (n > 1)
				{
						n--;
						int k = rand.Next(n + 1);
						T value = list[k];
						list[k] = list[n];
						list[n] = value;
				}
		}
}
