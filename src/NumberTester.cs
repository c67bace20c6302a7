/*
 * Debug driver: each W press adds numberToAdd to newNumber, and each S press subtracts it.
 */
using UnityEngine;

public class NumberTester : MonoBehaviour
{
		public Number newNumber;
		public Number  numberToAdd;

		void Start ()
		{
				newNumber=new Number(0,0);
		}
		void Update ()
		{
				if(Input.GetKeyDown(KeyCode.W)){
						newNumber.Sum(numberToAdd);
				}

				if(Input.GetKeyDown(KeyCode.S)){
						newNumber.Sum(numberToAdd,true);
				}

		}
}
