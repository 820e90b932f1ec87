/*
 * The per-user Parse record under which SpotDLI keeps the private and public data objects and the
 * session and shop event lists. Each property reads and writes through GetProperty and SetProperty
 * with a constant whose text matches the property name and its ParseFieldName. SpotDLI also
 * indexes the record directly by the same constants.
 */
using UnityEngine;
using System.Collections;

using Parse;

using System.Collections.Generic;

namespace dallelia.social.spotnslot
{
	[ParseClassName("SpotNSlot")]
	public class SpotNSlot : ParseObject
	{
		/// <summary>
		/// SpotDLI uses this as the key on ParseUser.CurrentUser that holds the record; it also
		/// matches the ParseClassName attribute.
		/// </summary>
		public const string 	className								= "SpotNSlot";
		public const string 	SPOTNSLOT_PRIVTE_USER_DATA				= "PrivateUserData";
		public const string 	SPOTNSLOT_PUBLIC_USER_DATA				= "PublicUserData";
		public const string 	SPOTNSLOT_SESSION_LIST					= "SessionList";
		public const string		SHOP_EVENT_LIST							= "ShopEventList";

		public SpotNSlot()
		{
		}

		public void CreateFields()
		{

		}

		[ParseFieldName("PrivateUserData")]
		public SpotNSlotPrivateUserData PrivateUserData
		{
			get { return GetProperty<SpotNSlotPrivateUserData>(SPOTNSLOT_PRIVTE_USER_DATA); }
			set { SetProperty<SpotNSlotPrivateUserData>(value, SPOTNSLOT_PRIVTE_USER_DATA); }
		}
		
		[ParseFieldName("PublicUserData")]
		public SpotNSlotPublicUserData PublicUserData
		{
			get { return GetProperty<SpotNSlotPublicUserData>(SPOTNSLOT_PUBLIC_USER_DATA); }
			set { SetProperty<SpotNSlotPublicUserData>(value, SPOTNSLOT_PUBLIC_USER_DATA); }
		}

		[ParseFieldName("SessionList")]
		public IList<ParseObject> SessionList
		{
			get { return GetProperty<IList<ParseObject>>(SPOTNSLOT_SESSION_LIST); }
			set { SetProperty<IList<ParseObject>>(value, SPOTNSLOT_SESSION_LIST); }
		}

		[ParseFieldName("ShopEventList")]
		public IList<ParseObject> ShopEventList
		{
			get { return GetProperty<IList<ParseObject>>(SHOP_EVENT_LIST); }
			set { SetProperty<IList<ParseObject>>(value, SHOP_EVENT_LIST); }
		}
	}
}
