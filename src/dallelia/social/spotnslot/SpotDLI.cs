/*
 * Loads and saves the current Parse user's SpotNSlot record and the objects under it, reporting to
 * a SpotDLIListener. Each public getter first goes through GetSpotSlot, which caches the record in
 * spotnslot, creating one when the user has none or loading it by id otherwise. Only then does the
 * getter run its worker, which creates missing private or public data objects in place or
 * refetches stored ones. saveSession and saveShopEvent append to lists on the cached record and do
 * nothing before it exists.
 */
using UnityEngine;
using System;

using Parse;
using System.Collections.Generic;

namespace dallelia.social.spotnslot
{
	public class SpotDLI : DataLayerImplementation
	{
		/// <summary>
		/// Cached SpotNSlot of the current user. It stays null until GetSpotSlot loads it or
		/// CreateSpotNSlot makes it; once set, every later call reuses it without asking the server
		/// again.
		/// </summary>
		private SpotNSlot 				spotnslot;

		public SpotDLI() 
		{
		}

		/// <summary>
		/// Attaches a new empty SpotNSlot to ParseUser.CurrentUser under the SpotNSlot key and
		/// starts saving the user without waiting, so the caller continues before the server
		/// replies.
		/// </summary>
		private void CreateSpotNSlot()
		{
			Debug.Log ("CreateSpotNSlot1");
			spotnslot						= new SpotNSlot();
			Debug.Log ("CreateSpotNSlot2");
			Debug.Log ("CreateSpotNSlot3");
			ParseUser.CurrentUser [SpotNSlot.className] = spotnslot;
			Debug.Log ("CreateSpotNSlot4");
			ParseUser.CurrentUser.SaveAsync();
			Debug.Log ("CreateSpotNSlot5");
		}

		/// <summary>
		/// Makes spotnslot ready, then calls actionSucess: at once when it is cached, synchronously
		/// after CreateSpotNSlot when the user has no SpotNSlot key, and from the query
		/// continuation otherwise. Needs ParseUser.CurrentUser to be set. Only the query path can
		/// reach actionFailure.
		/// </summary>
		private void GetSpotSlot(Action actionSucess, Action<string> actionFailure)
		{
			if(spotnslot != null)
			{
				actionSucess();
				return;
			}
			Debug.Log ("GetSpotSlot1");
			if(!ParseUser.CurrentUser.ContainsKey(SpotNSlot.className))
			{
				Debug.Log ("GetSpotSlot2");
				CreateSpotNSlot();
				Debug.Log ("GetSpotSlot2.5");
				// actionSucess runs before the save starts, so a child object the getter attaches
				// synchronously is already on the record that SaveAsync sends.
				actionSucess();
				spotnslot.SaveAsync();
				Debug.Log ("GetSpotSlot3");
				
			}
			else
			{
				ParseQuery<SpotNSlot> query = new ParseQuery<SpotNSlot>();
				// The user field is treated as a ParseObject and only its ObjectId is used;
				// GetAsync then loads the record with that id.
				string qobjecId = ((ParseObject)ParseUser.CurrentUser[SpotNSlot.className]).ObjectId;
				query.GetAsync(qobjecId).ContinueWith(t =>
				{
					Debug.Log ("GetSpotSlot4");
					try
					{
						if(t.IsFaulted || t.IsCanceled)
						{
							Debug.Log ("GetSpotSlot5");
							
							string strError = DebuLogException (t.Exception);
							actionFailure(strError);
						}
						else
						{
							Debug.Log ("GetSpotSlot6");
							// Only a successful load fills the cache; after a failure spotnslot
							// stays null, so the next call queries again.
							spotnslot = t.Result;
							actionSucess();
							spotnslot.SaveAsync();
						}
						
						
					}
					catch(Exception ex)
					{
						// Exceptions thrown inside the continuation, including ones from the
						// listener callbacks behind actionSucess or actionFailure, are only logged
						// and reach no caller.
						Debug.Log ("GetSpotSlot7: "+ex.Message);
					}
				});
			}
		}

		/// <summary>
		/// This and the next two getters share one pattern: a load failure becomes a null result
		/// with generalFailure, and a null listener is skipped.
		/// </summary>
		public void GetSpotNSlotPrivateData(SpotDLIListener listener)
		{
			GetSpotSlot(() => getPrivateUserDataFromSpotNSlot(listener),
			            errorString => { if(listener != null) listener.OnGetSpotNSlotPrivateUserData(null, new DLIResult(DLIResult.resultCode.generalFailure, errorString)); }) ;
		}

		public void GetSpotNSlotPublicData(SpotDLIListener listener)
		{
			GetSpotSlot (() => getPublicUserDataFromSpotNSlot (listener),
			            errorString => { if(listener != null) listener.OnGetMySpotNSlotPublicUserData(null, new DLIResult(DLIResult.resultCode.generalFailure, errorString)); }) ;
		}

		public void GetSpotNSlotSessionList(SpotDLIListener listener)
		{
			GetSpotSlot (() => getSessionListFromSpotNSlot (listener),
			            errorString => { if(listener != null) listener.OnGetSpotNSlotSessoinList(null, new DLIResult(DLIResult.resultCode.generalFailure, errorString)); }) ;
		}

		protected void getPrivateUserDataFromSpotNSlot(SpotDLIListener listener)
		{
			Debug.Log ("GetSpotNSlotPrivateData1");
			
			if(!spotnslot.ContainsKey(SpotNSlot.SPOTNSLOT_PRIVTE_USER_DATA)){
				// A missing private data object is created empty and reported at once with
				// success. It is not saved here but goes out with the SpotNSlot save that
				// GetSpotSlot starts afterwards.
				spotnslot [SpotNSlot.SPOTNSLOT_PRIVTE_USER_DATA] = new SpotNSlotPrivateUserData();
				if(listener != null)
					listener.OnGetSpotNSlotPrivateUserData(spotnslot [SpotNSlot.SPOTNSLOT_PRIVTE_USER_DATA] as SpotNSlotPrivateUserData, new DLIResult(DLIResult.resultCode.Sucess, "Recieved private User data")); 
			}
			else{
				var spotPrivate = spotnslot.Get<SpotNSlotPrivateUserData>(SpotNSlot.SPOTNSLOT_PRIVTE_USER_DATA);
				// The stored reference is swapped for a new object holding only the ObjectId, so
				// FetchAsync loads every field from the server; the listener gets this new
				// instance, not the one inside spotnslot.
				spotPrivate = ParseObject.CreateWithoutData<SpotNSlotPrivateUserData>(spotPrivate.ObjectId);
				spotPrivate.FetchAsync().ContinueWith(t => { 
					try{
						if (t.IsFaulted || t.IsCanceled) {
							Debug.Log ("GetSpotNSlotPrivateData2");
							
							//Here inform the caller that we have an error
							string strError = DebuLogException (t.Exception);
							if(listener != null)
								listener.OnGetSpotNSlotPrivateUserData(null, new DLIResult(DLIResult.resultCode.generalFailure, "Failed to Recieve private User data "+strError)); 
						} 
						else { 
							//Here inform the caller that everything was fine  
							Debug.Log ("GetSpotNSlotPrivateData3");
							if(listener != null)
								listener.OnGetSpotNSlotPrivateUserData(spotPrivate, new DLIResult(DLIResult.resultCode.Sucess, "Recieved private User data")); 
						}		
					} catch(Exception ex){
						Debug.Log ("Error : "+ex.Message);
						
						}
				});
			}
		}

		protected void getSessionListFromSpotNSlot(SpotDLIListener listener)
		{

			Debug.Log ("SpotDLI.getSessionListFromSpotNSlot1");

			// A missing list is replaced by an empty one on the record, so success never reports
			// null here. The call is synchronous, and the entries are handed over without being
			// fetched.
			if (spotnslot.SessionList == null) {
				Debug.Log ("SpotDLI.getSessionListFromSpotNSlot2");
				spotnslot.SessionList = new List<ParseObject>();
				Debug.Log ("SpotDLI.getSessionListFromSpotNSlot3");
			}
			
			Debug.Log ("SpotDLI.getSessionListFromSpotNSlot4");
			Debug.Log ("SpotDLI.getSessionListFromSpotNSlot5");
			if(listener != null)
				listener.OnGetSpotNSlotSessoinList(spotnslot.SessionList, new DLIResult(DLIResult.resultCode.Sucess, "Recieved session list")); 
			Debug.Log ("SpotDLI.getSessionListFromSpotNSlot6");
		}

		protected void getPublicUserDataFromSpotNSlot(SpotDLIListener listener)
		{
			
			// Same flow as the private getter: a missing object is created and reported at once,
			// while a stored one is refetched by ObjectId as a fresh instance.
			if(!spotnslot.ContainsKey(SpotNSlot.SPOTNSLOT_PUBLIC_USER_DATA)){
				spotnslot [SpotNSlot.SPOTNSLOT_PUBLIC_USER_DATA] = new SpotNSlotPublicUserData();
				if(listener != null)
					listener.OnGetMySpotNSlotPublicUserData (spotnslot [SpotNSlot.SPOTNSLOT_PUBLIC_USER_DATA] as SpotNSlotPublicUserData,
					                               new DLIResult (DLIResult.resultCode.Sucess, "Recieved private User data"));
			}
			else{
				var spotPublic = spotnslot.Get<SpotNSlotPublicUserData>(SpotNSlot.SPOTNSLOT_PUBLIC_USER_DATA);
				spotPublic = ParseObject.CreateWithoutData <SpotNSlotPublicUserData> (spotPublic.ObjectId);
				Debug.Log (spotPublic + spotPublic.ObjectId);
				spotPublic.FetchAsync ().ContinueWith(t => { 
					Debug.Log ("getPublicUserDataFromSpotNSlot(continue): ");
					try{
						if (t.IsFaulted || t.IsCanceled) {
							Debug.Log ("getPublicUserDataFromSpotNSlot(if (t.IsFaulted || t.IsCanceled)1): ");
							
							//Here inform the caller that we have an error
							string strError = DebuLogException (t.Exception);
							if(listener != null)
								listener.OnGetMySpotNSlotPublicUserData (null, new DLIResult (DLIResult.resultCode.generalFailure, "Failed to Recieve Public User data " + strError)); 
							Debug.Log ("getPublicUserDataFromSpotNSlot(if (t.IsFaulted || t.IsCanceled)2): ");
						} else { 
							Debug.Log ("getPublicUserDataFromSpotNSlot(else1): ");
							if(listener != null)
								listener.OnGetMySpotNSlotPublicUserData (spotPublic, new DLIResult (DLIResult.resultCode.Sucess, "Recieved Public User data")); 
							Debug.Log ("getPublicUserDataFromSpotNSlot(else2): ");
						}	
					} catch(Exception ex){
						Debug.Log ("getPublicUserDataFromSpotNSlot(catch): "+ex.Message);
					}
				});
			}
		}
		
		/// <summary>
		/// Saves only mydata, not the SpotNSlot pointing to it, and reports the same mydata on
		/// success and on failure. mydata must not be null, since SaveAsync is called on it
		/// directly.
		/// </summary>
		public void SetSpotNSlotPrivateData(SpotNSlotPrivateUserData mydata, SpotDLIListener listener)
		{
			//Here we send our data
			mydata.SaveAsync().ContinueWith(t => 
                                {
				try{
					if  (t.IsFaulted || t.IsCanceled){
						//Here inform the caller that we have an error
						string strError = DebuLogException(t.Exception);
						if(listener != null)
							listener.OnSetSpotNSlotPrivateUserData(mydata, new DLIResult(DLIResult.resultCode.generalFailure, strError)); 
					}
					else if(listener != null){
						//Here inform the caller that everything was fine  
						listener.OnSetSpotNSlotPrivateUserData(mydata, new DLIResult(DLIResult.resultCode.Sucess, "Saved private User data")); 
					}		
				} catch(Exception ex){
					Debug.Log ("SetSpotNSlotPrivateData : "+ex.Message);
				}
			});
		}

		public void SetSpotNSlotPubliceData(SpotNSlotPublicUserData mydata, SpotDLIListener listener)
		{
			//Here we send our data
			mydata.SaveAsync().ContinueWith(t => 
                                {
				try{
					if  (t.IsFaulted || t.IsCanceled){
						//Here inform the caller that we have an error
						string strError = DebuLogException (t.Exception);
						if(listener != null)
							listener.OnSetSpotNSlotPublicUserData(mydata, new DLIResult(DLIResult.resultCode.generalFailure, strError)); 
					}
					else if(listener != null){
						//Here inform the caller that everything was fine  
						listener.OnSetSpotNSlotPublicUserData(mydata, new DLIResult(DLIResult.resultCode.Sucess, "Saved Public User data")); 
					}		
				} catch(Exception ex){
					Debug.Log ("SetSpotNSlotPubliceData : "+ex.Message);
				}
			});
		}

		/// <summary>
		/// Appends the session to the cached record's SessionList, creating the list if absent, and
		/// starts a save of the record without waiting. When spotnslot is still null the session is
		/// dropped silently. The log lines show the count before and after, for example 2 then 3.
		/// </summary>
		public void saveSession(SpotNSlotSessionData session)
		{
			Debug.Log ("spotdli.savesession1 "+((spotnslot != null && spotnslot.SessionList != null) ? spotnslot.SessionList.Count : 0));
			if(spotnslot != null)
			{
				if(spotnslot.SessionList == null)
				{
					spotnslot.SessionList	= new List<ParseObject>();
				}
				spotnslot.SessionList.Add (session);
				spotnslot.SaveAsync();
			}
			Debug.Log ("spotdli.savesession2 "+((spotnslot != null && spotnslot.SessionList != null) ? spotnslot.SessionList.Count : 0));
		}

		/// <summary>
		/// Same as saveSession but for ShopEventList, without the count logging.
		/// </summary>
		public void saveShopEvent(SpotNSlotShopEvent shopEvent)
		{
			if(spotnslot != null)
			{
				if(spotnslot.ShopEventList == null)
				{
					spotnslot.ShopEventList	= new List<ParseObject>();
				}
				spotnslot.ShopEventList.Add (shopEvent);
				spotnslot.SaveAsync();
			}
		}
	}
}
