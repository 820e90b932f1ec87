/*
 * Contract for a user data layer: sign-up, login and logout, reading and writing private and
 * public user data, and fetching friend and game lists. Most methods return void and take a
 * DLIListener, but getPublicUsersDataThatMatch also returns a list directly.
 */
using System.Collections.Generic;

namespace dallelia.social
{
public interface DataLayerInterface
{
	void isLogegedIn();

	void SignUp(LoginData.LoginTypes loginType, string userName,string PassWord, string eMail,DLIListener listener);

	void LoginIn(LoginData.LoginTypes loginType, string userName,string PassWord,DLIListener listener);

	void LogOutASync(LoginData loginData);
	
	void GetPrivateUserData(DLIListener listener);
	
	void SetPrivateUserData(PrivateUserData privateUserData,DLIListener listener);
	
	void SetMyPublicUserData(PublicUserData publicUserData,DLIListener listener);
	
	void GetMyPublicUserData(DLIListener listener);
	
	void GetPublicUsersData(List<int> uniqueUserIds,DLIListener listener);
	
	List<PublicUserData> getPublicUsersDataThatMatch(object query,DLIListener listener);
	
	void GetMyFriendsList(DLIListener listener);
	
	void GetMyGameList(DLIListener listener);
	
	void GetGameList(List<int> gameeIds,DLIListener listener);
	
	/// <summary>
	/// Overload of GetGameList that takes a query object instead of a list of game ids.
	/// </summary>
	void GetGameList(object query, DLIListener listener);
	
}
}
