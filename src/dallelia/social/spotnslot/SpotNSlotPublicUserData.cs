/*
 * Per-user xp and rank as a Parse object referenced by SpotNSlot under PublicUserData. It is read
 * by SpotDLI's public getter and saved by SetSpotNSlotPubliceData, with each int stored under a
 * key equal to its property name.
 */
using UnityEngine;

using Parse;

namespace dallelia.social.spotnslot
{
	[ParseClassName("SpotNSlotPublicUserData")]
	public class SpotNSlotPublicUserData : ParseObject
	{
		public const string 	className						= "SpotNSlotPublicUserData";
		private const string	XP_POINTS						= "xp";
		private const string 	RANK							= "rank";

		public SpotNSlotPublicUserData()
		{
		}


		

		
		[ParseFieldName("xp")]
		public int xp
		{
			get { return GetProperty<int>(XP_POINTS); }
			set { SetProperty<int>(value, XP_POINTS); }
		}
		
		[ParseFieldName("rank")]
		public int rank
		{
			get { return GetProperty<int>(RANK); }
			set { SetProperty<int>(value, RANK); }
		}
	}
}
