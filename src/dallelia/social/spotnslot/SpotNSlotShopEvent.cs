/*
 * One shop event as a Parse object, with a text Description and an int TotalRollCounter, that
 * SpotDLI.saveShopEvent appends to SpotNSlot's ShopEventList. Each is stored under a key equal to
 * its property name.
 */
using UnityEngine;
using Parse;

namespace dallelia.social.spotnslot
{
	[ParseClassName("SpotNSlotShopEvent")]
	public class SpotNSlotShopEvent : ParseObject
	{
		private const string DESCRIPTION		= "Description";
		private const string TOTALROLLCOUNTER	= "TotalRollCounter";

		public SpotNSlotShopEvent()
		{
		}

		[ParseFieldName("Description")]
		public string Description
		{
			get { return GetProperty<string>(DESCRIPTION); }
			set { SetProperty<string>(value, DESCRIPTION); }
		}
		[ParseFieldName("TotalRollCounter")]
		public int TotalRollCounter
		{
			get { return GetProperty<int>(TOTALROLLCOUNTER); }
			set { SetProperty<int>(value, TOTALROLLCOUNTER); }
		}
	}
}
