/*
 * Holds one game's result as a Parse object with five fields. Each field is read and written
 * through GetProperty and SetProperty using a constant whose text equals both the property name
 * and its ParseFieldName. The setters only change this object in memory; nothing here sends it to
 * the server.
 */
using UnityEngine;

using Parse;

using System;
using System.Collections.Generic;

namespace dallelia.social
{
	/// <summary>
	/// A record of one game with its players and winner. The parameterless constructor is the one
	/// Parse uses when it loads a record.
	/// </summary>
	[ParseClassName("UserGameData")]
	public class UserGameData : ParseObject
	{
		/// <summary>
		/// Same text as the ParseClassName attribute on the class.
		/// </summary>
		public const string 	className						= "UserGameData";

		public const string 	GAME_UNIQUE_ID					= "GameUniqueID";
		public const string 	TIME_OF_GAME					= "TimeOfGame";
		public const string 	NUMBER_OF_PLAYERS				= "NumberOfPlayers";
		public const string 	UNIQUE_USER_IDS					= "UniqueUserIDs";
		public const string		WINNER_UNIQUE_ID				= "WinnerUniqueId";

		public UserGameData()
		{
		}

		/// <summary>
		/// Each argument goes through its property setter, so the values become Parse fields of
		/// this still unsaved object. numberOfPlayers is stored as given and is not compared with
		/// the count of uniqueUserIDs.
		/// </summary>
		public UserGameData(int gameUniqueId, DateTime timeOfGame, int numberOfPlayers, List<int> uniqueUserIDs, int winnerUniqueId)
		{
			GameUniqueID	= gameUniqueId;
			TimeOfGame		= timeOfGame;
			NumberOfPlayers	= numberOfPlayers;
			UniqueUserIDs	= uniqueUserIDs;
			WinnerUniqueId	= winnerUniqueId;
		}

		[ParseFieldName("GameUniqueID")]
		public int GameUniqueID
		{
			get { return GetProperty<int>(GAME_UNIQUE_ID); }
			set { SetProperty<int>(value, GAME_UNIQUE_ID); }
		}

		[ParseFieldName("TimeOfGame")]
		public DateTime TimeOfGame
		{
			get { return GetProperty<DateTime>(TIME_OF_GAME); }
			set { SetProperty<DateTime>(value, TIME_OF_GAME); }
		}

		[ParseFieldName("NumberOfPlayers")]
		public int	NumberOfPlayers
		{
			get { return GetProperty<int>(NUMBER_OF_PLAYERS); }
			set { SetProperty<int>(value, NUMBER_OF_PLAYERS); }
		}

		[ParseFieldName("UniqueUserIDs")]
		public List<int> UniqueUserIDs
		{
			get { return GetProperty<List<int>>(UNIQUE_USER_IDS); }
			set { SetProperty<List<int>>(value, UNIQUE_USER_IDS); }
		}

		[ParseFieldName("WinnerUniqueId")]
		public int WinnerUniqueId
		{
			get { return GetProperty<int>(WINNER_UNIQUE_ID); }
			set { SetProperty<int>(value, WINNER_UNIQUE_ID); }
		}
	}
}
