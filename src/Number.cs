/*
 * Holds large amounts as a mantissa plus a unit index, where each unit is a factor of 1000, and
 * keeps a suffixed display string for units 0 to 8. Sum rescales, adds, subtracts or replaces,
 * then renormalizes the mantissa into the range 1 to 999.9 and refreshes the string; AssingValue
 * and Multiply route their results through it.
 */
using UnityEngine;

[System.Serializable]

public class Number
{
		public float value;
		/// <summary>
		/// Unit index: 0 is plain, 1 is thousands, 2 is millions and so on.
		/// </summary>
		public int valueType;
		string typeString;
		public string numberString;
		float valueLimit = 999.9f;
		int maxNumberType = 8;
		public Number (float v,int t)
		{
				value = v;
				valueType = t;
				SetTypeString ();
		}

		/// <summary>
		/// Multiplies baseVal by multiplier once per level above 1 and moves up a unit whenever it
		/// passes 999.9, then replaces this value; e.g. base 500, multiplier 3, level 2 gives 1500,
		/// stored as 1.5 at type+1.
		/// </summary>
		public void AssingValue (float baseVal, int type, float level, float multiplier, int specialItemType = 0)
		{ 
				float assingValue = baseVal;
				if (level < 40 && specialItemType == 1) {
						multiplier = 0;
				}
				if (level < 63 && specialItemType == 2) {
						multiplier = 0;
				}

				for (int i = 0; i < level - 1; i++) {
						assingValue *= multiplier;
			
						while (assingValue > valueLimit) {
								assingValue /= 1000;
								type++;
						}
				}

				// A multiplier zeroed by either level gate makes the value equal to the level, but
				// at least 1.
				if (multiplier == 0) {
						assingValue = level;
			
						assingValue = Mathf.Clamp (assingValue, 1, float.PositiveInfinity);
				}

				Sum (new Number (assingValue, type), false, true);
		}

		/// <summary>
		/// Multiplies mantissas and adds unit indexes, then normalizes through Sum: 2k times 3m
		/// gives 6 at unit 3.
		/// </summary>
		public Number Multiply (Number multiplier)
		{
				Number mul = new Number (multiplier.value * value, multiplier.valueType + valueType);
	
				Number returnValue = new Number (0, 0);
				returnValue.Sum (mul);
		
				return returnValue;
		}

		public Number Divide (Number divider)
		{
				// A null divider ends in the catch and yields null.
				try {
						float divVal = value / divider.value;
						int divType = valueType - divider.valueType;

						for (; divType<0; divType++) {						
								divVal /= 1000;
						}	
						// Borrows from a higher unit as Sum does, so 1.5k / 15 gives 100, not 0.1k.
						for (; divVal < 1 && divType > 0; divType--) {
								divVal *= 1000;
						}
						Number div = new Number (divVal, divType);
			
						return div;
				} catch {
						return null;
				}
		}

		/// <summary>
		/// Rescales the incoming mantissa to this unit first, so adding 600 to 1.5k gives 2.1k.
		/// Returns false only when a decrease takes the total to zero or below, which resets it to
		/// 0.
		/// </summary>
		public bool Sum (Number numberToAdd, bool decrease = false, bool overrideValue=false, bool checkPurchase = false)
		{
				float createdValue = numberToAdd.value;
				int createdValueType = numberToAdd.valueType;
		
				if (createdValueType == 0) {
						createdValue = Mathf.RoundToInt(createdValue);		
				}
			
				createdValueType = Mathf.Clamp (createdValueType, 0, maxNumberType);
		
				for (; createdValueType < valueType; createdValueType++) {
						createdValue /= 1000;
				}

				for (; createdValueType>valueType; createdValueType--) {
						createdValue *= 1000;
				}	

				if (!decrease) {
						value += createdValue;
				} else {
						value -= createdValue;
				}

				if (overrideValue) {
					value=createdValue;			
				}

				while (value > valueLimit) {
						valueType++;
						value = value / 1000;
				}

				while (value < 1 && valueType > 0) {
						valueType--;
						value = value * 1000;
				}

				if (valueType == 0 && value <= 0 && decrease) {							
						valueType = 0;
						value = 0;
						SetTypeString ();
						return false;
				}

				SetTypeString ();
				return true;
		}

		void SetTypeString ()
		{
				switch (valueType) {
				case 0:
						typeString = " ";
						break;
				case 1:
						typeString = "k";
						break;
				case 2:
						typeString = "m";
						break;
				case 3:
						typeString = "b";
						break;
				case 4:
						typeString = "t";
						break;
								case 5:
						typeString = "q";
						break;
				case 6:
						typeString = "Q";
						break;
				case 7:
						typeString = "mQ";
						break;
								case 8:
						typeString = "bQ";
						break;
								}

				// Two decimals up to 10, one above 10, none above 100 or at unit 0.
				string roundjump="F2";

				if(value>10)roundjump="F1";
				if(value>100||valueType==0)roundjump="F0";

				numberString=value.ToString(roundjump)+typeString;
		}
}
