/*
 * Holds the upgrade list, with defaults from upgradeDataHelper and levels persisted in
 * SlotMachinePLayerPrefs under "Upgrade_" plus each ShortDescription. A purchase raises a level
 * and stores it immediately. Owned upgrades become Bonus objects for play. After each reload the
 * image names go into one UpgradeSymbolLoaer in list order, so list index and material index line
 * up.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradesManager  {
	
	private List<Upgrade> upgrades ;
	private UpgradeSymbolLoaer upgradesSymbolLoaer ;

	/// <summary>
	/// All setup runs on construction, so stored levels are read as soon as the manager exists.
	/// </summary>
	public UpgradesManager(){
		upgrades = new List<Upgrade>() ;
		upgradesSymbolLoaer = new UpgradeSymbolLoaer() ;
		InitData() ;
	
	}
	
	public List<Upgrade> Upgrades{
		get{ return upgrades ;}
	}
	
	public int NumberOfUpgrades{
		get{ 
			return upgrades.Count ;
		}
	}
	
	public void InitData(){
		upgrades.Clear() ;
		// Stored levels are applied over the defaults; a missing key keeps the default level.
		upgradeDataHelper.GetUpgrades(ref upgrades) ;
		Debug.Log("upgrades count: ") ;
		LoadStoredUpgrades() ;
		LoadSymbolsToUpgradeSymbolLoaer() ;
		
	}
	
	/// <summary>
	/// Replaces the list with defaults and writes their levels over the stored ones without sending
	/// buy events.
	/// </summary>
	public void Reset(){
		Debug.Log("upgrades reset : ") ;
		upgrades.Clear() ;
		upgradeDataHelper.GetUpgrades(ref upgrades) ;
		StoreUpgradeData() ;
		LoadSymbolsToUpgradeSymbolLoaer() ;
	}
	
	private void StoreUpgradeData(){
		foreach(var upgrade in upgrades){
			StoreUpgrade(upgrade,false) ;
		}
	}
	private void LoadStoredUpgrades(){
		foreach(var upgrade in upgrades){
			LoadStoreUpgrade(upgrade) ;
		}
	}
	
	
	
	private void StoreUpgrade(Upgrade upgrade,bool bought){
		// The key depends only on ShortDescription, so upgrades sharing one would share a stored
		// level.
		SlotMachinePLayerPrefs.SetInt("Upgrade_"+upgrade.ShortDescription,upgrade.Level) ;
		// Only paid purchases send the analytics buy event and, when logged in, the shop event.
		if(bought){
			Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_UPGRADES,SlotMachineGoogleAnaltyicsHelper.ACTION_BUY,upgrade.ShortDescription+"L"+upgrade.Level,PLayer.Instance.TotalRollsPlayed);
			if(dallelia.social.ParseClassInitializer.LoggedIn){
				dallelia.social.ParseClassInitializer.SaveShopEvent(new dallelia.social.spotnslot.SpotNSlotShopEvent
					(){Description=upgrade.ShortDescription+upgrade.Level ,TotalRollCounter=PLayer.Instance.TotalRollsPlayed});
			}
		}
	}
	
	private void LoadStoreUpgrade(Upgrade upgrade){
		upgrade.Level = SlotMachinePLayerPrefs.GetInt("Upgrade_"+upgrade.ShortDescription,upgrade.Level) ;
	}

	
	/// <summary>
	/// Clears the caller's list, then adds one bonus per upgrade that yields one.
	/// </summary>
	public void FillPotenailBonusList( ref List<Bonus> potenialBonuses){
		potenialBonuses.Clear();

		foreach(var upgrade in upgrades){
			var bonus = createBonusFromUpgrade(upgrade) ;
			if(bonus!=null){
				potenialBonuses.Add(bonus) ;
			}
		}
	}
	
	public Bonus createBonusFromUpgrade(Upgrade upgrade){
		Bonus retVal = null;
		
		// Level 0 yields no bonus. Otherwise ParamA's value at the current level is passed in, and
		// some kinds also pass ParamB's first value as an int.
		if(upgrade.Level > 0 ){
			switch(upgrade.UpgradeKind){
			case Upgrade.UPGRADE_KIND.BONUS_FRUIT_PROB_CHANGER: 
				retVal=new FruitProbChanger((int)upgrade.ParamB.val[0],upgrade.ParamA.val[upgrade.Level]);
				break ;
			case Upgrade.UPGRADE_KIND.BONUS_FRUIT_WIN_RATIO_CHANGER: 
				retVal=new FruitWinRatioChangerBonus((int)upgrade.ParamB.val[0],upgrade.ParamA.val[upgrade.Level]);
				break ;
			case Upgrade.UPGRADE_KIND.BONUS_SERIES_WIN_RATIO_CHANGER: 
				retVal=new SeriesWinRatioChanger((int)upgrade.ParamB.val[0],upgrade.ParamA.val[upgrade.Level]);
				break ;
			case Upgrade.UPGRADE_KIND.BONUS_STOP_TIME: 
				retVal=new ClickAbleBonus(Bonus.BONUS_KIND.STOP_TIME,(int)upgrade.ParamA.val[upgrade.Level]);
				break ;
			case Upgrade.UPGRADE_KIND.BONUS_RE_ROLL: 
				retVal=new ClickAbleBonus(Bonus.BONUS_KIND.RE_ROLL,(int)upgrade.ParamA.val[upgrade.Level]);
				break ;
			// This kind takes no level value.
			case Upgrade.UPGRADE_KIND.BONUS_TIME_EXTENSION:
				retVal= new Bonus(Bonus.BONUS_KIND.TIME_EXTENSION);
				break;
			case Upgrade.UPGRADE_KIND.BONUS_BEST_LNE_IF_THREE:
				retVal= new ClickAbleBonus(Bonus.BONUS_KIND.BEST_LNE_IF_THREE,(int)upgrade.ParamA.val[upgrade.Level]);
				break;
			default:
				retVal = null;
				break;
			}
		}
        
		// Every created bonus copies the upgrade's description, probability and texture name.
		if( retVal != null )
        {
            retVal.Description = upgrade.Description;
            retVal.Prob = upgrade.BonusProb;
            retVal.BonusTextureName = upgrade.ImagenName;
        }        

		return retVal ;
	}
	
	/// <summary>
	/// Both paths first require IsUpgradeable. free raises the level with no charge and sends an
	/// open event; the level is stored without a buy event.
	/// </summary>
	public bool BuyUpgrade(Upgrade upgrade,bool free){
			
		if(!upgrade.IsUpgradeable()){
			return false ;
		}

		if(free){
			upgrade.Level++ ;
			Analytics.gua.sendEventHit(SlotMachineGoogleAnaltyicsHelper.CATEGORY_UPGRADES,SlotMachineGoogleAnaltyicsHelper.ACTION_OPEN,upgrade.ShortDescription+"L"+upgrade.Level,PLayer.Instance.TotalRollsPlayed);
			StoreUpgrade(upgrade,false) ;
			return true ;
		}
		
		// The price of the next level is indexed by the current level: Level 2 with Cost[2] = 500
		// and 800 SD leaves 300 SD and Level 3.
		var cost = upgrade.Cost[upgrade.Level] ;
		
		if(cost<=PLayer.Instance.GetSD()){
			PLayer.Instance.addSlotDollars(-(int)cost) ;
			upgrade.Level++ ;
			StoreUpgrade(upgrade,true) ;
			return true ;
		}
		return false ;
		
	}
	
	/// <summary>
	/// The index is a position in Upgrades, as chosen on the shop wheel.
	/// </summary>
	public bool BuyUpgrade(int index,bool free){
		return BuyUpgrade(upgrades[index],free) ;
	}
	
	public void LoadSymbolsToUpgradeSymbolLoaer(){
		// Cleared first so reloads do not append duplicate materials.
		upgradesSymbolLoaer.Clear() ;
		foreach(var upgrade in upgrades){
			upgradesSymbolLoaer.AddMaterial(upgrade.ImagenName) ;
		}
	}
	
	public UpgradeSymbolLoaer UpgradesSymbolLoaer{
		get{ return upgradesSymbolLoaer ;}
	}
}
