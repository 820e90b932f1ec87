/*
 * Statistics of one play session as a Parse object that SpotDLI.saveSession appends to SpotNSlot's
 * SessionList. Six int counters and five float averages are each stored under a key matching the
 * property name and its ParseFieldName. Changing a key string changes the stored field name, so
 * existing records would no longer map to the property.
 */
using UnityEngine;
using Parse;



namespace dallelia.social.spotnslot
{
	[ParseClassName("SpotNSlotSessionData")]
	public class SpotNSlotSessionData : ParseObject
	{
		/// <summary>
		/// Constant names and their values differ in places, for example FIFTEENLEDCOUNTER holds
		/// "fiteenLedCounter". The value is what reaches Parse, so a new field's constant, property
		/// name and ParseFieldName should all use the same value text.
		/// </summary>
		private const string 	DURATION						= "duration";
		private const string 	ROLLS							= "rolls";
		private const string 	WINLOSE							= "winLose";
		private const string 	BUCKETRELEASED					= "bucketsreleased";
		private const string 	FIFTEENLEDCOUNTER				= "fiteenLedCounter";
		private const string	CHOSSINGTHEBESTLINE				= "choosingTheBestLine";
		private const string 	AVERAGETIMEOFCHOOSINGLINE		= "averageTimeOfChossingLine";
		private const string 	AVERAGETIMEOFCHOOSINGTHEBESTLINE= "averageTimeOfChossingTheBestLine";
		private const string	AVERAGEBETVALUE					= "averageBetValue";
		private const string	AVERAGECHOESNWINRATIO			= "averageChosenWinRatio";
		private const string	AVERAGEBESTWINRATIO				= "averageBestsenWinRatio";


		/// <summary>
		/// Parse builds instances through this parameterless constructor when it loads records of
		/// this class; new sessions are also created empty and filled through the setters.
		/// </summary>
		public SpotNSlotSessionData()
		{

		}

		[ParseFieldName("duration")]
		public int duration
		{
			get { return GetProperty<int>(DURATION); }
			set { SetProperty<int>(value, DURATION); }
		}

		[ParseFieldName("rolls")]
		public int rolls
		{
			get { return GetProperty<int>(ROLLS); }
			set { SetProperty<int>(value, ROLLS); }
		}

		[ParseFieldName("winLose")]
		public int winLose
		{
			get { return GetProperty<int>(WINLOSE); }
			set { SetProperty<int>(value, WINLOSE); }
		}

		[ParseFieldName("bucketsreleased")]
		public int bucketsreleased
		{
			get { return GetProperty<int>(BUCKETRELEASED); }
			set { SetProperty<int>(value, BUCKETRELEASED); }
		}

		[ParseFieldName("fiteenLedCounter")]
		public int fiteenLedCounter
		{
			get { return GetProperty<int>(FIFTEENLEDCOUNTER); }
			set { SetProperty<int>(value, FIFTEENLEDCOUNTER); }
		}

		[ParseFieldName("choosingTheBestLine")]
		public int choosingTheBestLine
		{
			get { return GetProperty<int>(CHOSSINGTHEBESTLINE); }
			set { SetProperty<int>(value, CHOSSINGTHEBESTLINE); }
		}

		[ParseFieldName("averageTimeOfChossingLine")]
		public float averageTimeOfChossingLine
		{
			get { return GetProperty<float>(AVERAGETIMEOFCHOOSINGLINE); }
			set { SetProperty<float>(value, AVERAGETIMEOFCHOOSINGLINE); }
		}

		[ParseFieldName("averageTimeOfChossingTheBestLine")]
		public float averageTimeOfChossingTheBestLine
		{
			get { return GetProperty<float>(AVERAGETIMEOFCHOOSINGTHEBESTLINE); }
			set { SetProperty<float>(value, AVERAGETIMEOFCHOOSINGTHEBESTLINE); }
		}

		[ParseFieldName("averageBetValue")]
		public float averageBetValue
		{
			get { return GetProperty<float>(AVERAGEBETVALUE); }
			set { SetProperty<float>(value, AVERAGEBETVALUE); }
		}

		[ParseFieldName("averageChosenWinRatio")]
		public float averageChosenWinRatio
		{
			get { return GetProperty<float>(AVERAGECHOESNWINRATIO); }
			set { SetProperty<float>(value, AVERAGECHOESNWINRATIO); }
		}

		[ParseFieldName("averageBestsenWinRatio")]
		public float averageBestsenWinRatio
		{
			get { return GetProperty<float>(AVERAGEBESTWINRATIO); }
			set { SetProperty<float>(value, AVERAGEBESTWINRATIO); }
		}
	}
}
