using System;
using System.Collections.Generic;
using UnityEngine;
using Parse;
using dallelia.social.spotnslot;

namespace dallelia.social
{
	/// <summary>
	/// Added once to the ParseInitializer object, which lives across scenes. It registers the data
	/// layer's classes, signs this device's player in (signing up the first time), then loads the
	/// player's private data, public data and session list, one after the other, through one SpotDLI.
	/// LoggedIn turns true when the session list has arrived. The loading runs off the main thread, so
	/// the fields below are only set, never shown, from there.
	/// </summary>
	public class ParseClassInitializer : MonoBehaviour
	{
		public static bool LoggedIn;
		public static SpotNSlotPrivateUserData myPrivateData;
		public static SpotNSlotPublicUserData myPublicData;
		public static IList<ParseObject> sessions;

		private static SpotDLI spotDLI;
		/// <summary>
		/// The loading of the initializer that exists now; a loading whose initializer is gone stops
		/// at its next step.
		/// </summary>
		private static Loader loading;

		void Awake()
		{
			ParseObject.RegisterSubclass<SpotNSlot>();
			ParseObject.RegisterSubclass<SpotNSlotPrivateUserData>();
			ParseObject.RegisterSubclass<SpotNSlotPublicUserData>();
			ParseObject.RegisterSubclass<SpotNSlotSessionData>();
			ParseObject.RegisterSubclass<SpotNSlotShopEvent>();

			LoggedIn = false;
			myPrivateData = null;
			myPublicData = null;
			sessions = null;
			spotDLI = new SpotDLI();
			loading = new Loader();
			SignIn(Environment.MachineName, loading);
		}

		void OnDestroy()
		{
			loading = null;
		}

		/// <summary>
		/// The user is named after the device, with the same word as its password.
		/// </summary>
		void SignIn(string deviceName, Loader loader)
		{
			ParseUser.LogInAsync(deviceName, deviceName).ContinueWith(login => {
				if (loader != loading) return;
				if (!login.IsFaulted && !login.IsCanceled)
				{
					Debug.Log("ParseClassInitializer: logged in as " + deviceName);
					spotDLI.GetSpotNSlotPrivateData(loader);
					return;
				}
				ParseUser user = new ParseUser();
				user.Username = deviceName;
				user.Password = deviceName;
				user.SignUpAsync().ContinueWith(signUp => {
					if (loader != loading) return;
					if (signUp.IsFaulted || signUp.IsCanceled)
					{
						Debug.Log("ParseClassInitializer: sign up failed " + signUp.Exception);
						return;
					}
					Debug.Log("ParseClassInitializer: signed up as " + deviceName);
					spotDLI.GetSpotNSlotPrivateData(loader);
				});
			});
		}

		/// <summary>
		/// Each answer asks for the next part; a failed part is left null.
		/// </summary>
		class Loader : SpotDLIListener
		{
			public override void OnGetSpotNSlotPrivateUserData(SpotNSlotPrivateUserData mydata, DLIResult result)
			{
				if (this != loading) return;
				myPrivateData = mydata;
				spotDLI.GetSpotNSlotPublicData(this);
			}

			public override void OnGetMySpotNSlotPublicUserData(SpotNSlotPublicUserData myPublicUserData, DLIResult result)
			{
				if (this != loading) return;
				myPublicData = myPublicUserData;
				spotDLI.GetSpotNSlotSessionList(this);
			}

			public override void OnGetSpotNSlotSessoinList(IList<ParseObject> sessionList, DLIResult result)
			{
				if (this != loading) return;
				sessions = sessionList;
				LoggedIn = result.code == DLIResult.resultCode.Sucess;
				Debug.Log("ParseClassInitializer: logged in " + LoggedIn + ", sessions " + (sessions != null ? sessions.Count : 0)
					+ (myPrivateData != null ? ", coins " + myPrivateData.goldCoins + ", SD " + myPrivateData.slotDollars + ", rolls " + myPrivateData.totalRollsPlayed : string.Empty)
					+ (myPublicData != null ? ", xp " + myPublicData.xp + ", rank " + myPublicData.rank : string.Empty));
			}
		}

		public static void SavePrivateData()
		{
			spotDLI.SetSpotNSlotPrivateData(myPrivateData, null);
		}

		public static void SavePublicData()
		{
			spotDLI.SetSpotNSlotPubliceData(myPublicData, null);
		}

		public static void SaveSession(SpotNSlotSessionData session)
		{
			spotDLI.saveSession(session);
		}

		public static void SaveShopEvent(SpotNSlotShopEvent shopEvent)
		{
			spotDLI.saveShopEvent(shopEvent);
		}
	}
}
