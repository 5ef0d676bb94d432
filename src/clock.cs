using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Shows local date and time as dd/MM/yyyy HH:mm:ss, rewritten every frame.
/// </summary>
public class clock : MonoBehaviour
{
    private Text txtclock;

		// Use this for initialization
		void Start ()
		{
			txtclock = GetComponent<Text>();
		}

		
		// Update is called once per frame
		/// <summary>
		/// clock function
		/// <returns>NIL</returns>
		/// </summary>
		void Update ()
			{
				DateTime now = DateTime.Now;
				string hour = LeadingZero(now.Hour);
				string minute = LeadingZero(now.Minute);
				string second = LeadingZero(now.Second);

				// A four-digit year is longer than the pad width, so it is unchanged.
				string year = LeadingZero(now.Year);
				string month = LeadingZero(now.Month);
				string date = LeadingZero(now.Day);



				txtclock.text =date + "/" + month + "/" + year + "    " + hour + ":" + minute + ":" + second;

			}

		/// <summary>
		/// add leading zero characters for clock values
		///  <param>n - integer value </param>
		/// <returns>n - with leading zero charecter if the value is single digit</returns>
		/// </summary>
		string LeadingZero(int n)
			{
				// Pads to at least two digits: 7 becomes "07", and 12 stays "12".
				return n.ToString().PadLeft(2, '0');
			}
	

}
