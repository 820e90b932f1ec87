/*
 * Private per-user counters kept as a Parse object that SpotNSlot references under
 * PrivateUserData. SpotDLI creates it empty when missing and saves it through
 * SetSpotNSlotPrivateData. Each int property is stored under a key equal to its own name, as the
 * constants and ParseFieldName texts show.
 */
using UnityEngine;

using Parse;

namespace dallelia.social.spotnslot
{
	[ParseClassName("SpotNSlotPrivateUserData")]
	public class SpotNSlotPrivateUserData: ParseObject
	{
		/// <summary>
		/// Same text as the ParseClassName attribute; the field keys below stay private to this
		/// class.
		/// </summary>
		public const string 	className						= "SpotNSlotPrivateUserData";
		private const string	GOLD_COINS						= "goldCoins";
		private const string	Slot_DOLLARS					= "slotDollars";
		private const string 	ON_BOARDING_ROLLS_COUNTER		= "onBoardingRollCounter";
		private const string 	TOTAL_ROLLS_PLAYED				= "totalRollsPlayed";

		
		
		public SpotNSlotPrivateUserData()
		{
			
		}

		
		[ParseFieldName("goldCoins")]
		public int goldCoins
		{
			get { return GetProperty<int>(GOLD_COINS); }
			set { SetProperty<int>(value, GOLD_COINS); }
		}
		
		[ParseFieldName("slotDollars")]
		public int slotDollars
		{
			get { return GetProperty<int>(Slot_DOLLARS); }
			set { SetProperty<int>(value, Slot_DOLLARS); }
		}

		[ParseFieldName("onBoardingRollCounter")]
		public int onBoardingRollCounter
		{
			get { return GetProperty<int>(ON_BOARDING_ROLLS_COUNTER); }
			set { SetProperty<int>(value, ON_BOARDING_ROLLS_COUNTER); }
		}

		[ParseFieldName("totalRollsPlayed")]
		public int totalRollsPlayed
		{
			get { return GetProperty<int>(TOTAL_ROLLS_PLAYED); }
			set { SetProperty<int>(value, TOTAL_ROLLS_PLAYED); }
		}
	}
}
