/*
 * Defines the callbacks SpotDLI reports to; every method has an empty body, so a subclass
 * overrides only the ones it needs. Failures arrive with null data and a generalFailure result,
 * except in the two setters, which get back the object passed in.
 */
using UnityEngine;
using System.Collections;
using Parse;

namespace dallelia.social.spotnslot
{
	public class SpotDLIListener : DLIListener
	{
		public SpotDLIListener()
		{
		}

		public virtual void OnGetSpotNSlotPrivateUserData(SpotNSlotPrivateUserData mydata, DLIResult result){}
		
		public   virtual void OnSetSpotNSlotPrivateUserData(SpotNSlotPrivateUserData mydata, DLIResult result){}

		public virtual void OnSetSpotNSlotPublicUserData(SpotNSlotPublicUserData myPublicdata, DLIResult result){}

		public virtual void OnGetMySpotNSlotPublicUserData(SpotNSlotPublicUserData myPublicUserData, DLIResult result){}

		public virtual void OnGetSpotNSlotSessoinList(System.Collections.Generic.IList<ParseObject> sessionList, DLIResult result){}
	}
}
