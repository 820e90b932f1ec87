/*
 * Builds the shop's upgrade catalogue by walking every Bonus.BONUS_KIND value in enum order and
 * appending entries to the caller's list without clearing it. For each entry it sets the cost per
 * level, the starting and maximum level, a bonus probability, ParamA (a value per level) and, for
 * fruit and series kinds, ParamB (the fruit index or series length). Fruit entries go from index 6
 * down, and the name and image arrays are read with that same index, so they must keep one order.
 */
using System;
using System.Collections.Generic;

public class upgradeDataHelper  {

    /// <summary>
    /// The last index of the seven-entry fruit arrays; the fruit loops start here, and only this
    /// fruit's entries begin at level 1.
    /// </summary>
    static int LAST_FRUIT_INDEX = 6;
	
	static public String[]fruitProbImage= {"Shop3/ExtraLuck/joker","Shop3/ExtraLuck/7" ,
                                        "Shop3/ExtraLuck/watermelon","Shop3/ExtraLuck/orange","Shop3/ExtraLuck/lemon",
                                        "Shop3/ExtraLuck/plum","Shop3/ExtraLuck/cherry"};

	
	static public String[]fruitwinImage= {"Shop3/winRatio/joker","Shop3/ExtraWinRatio/7" ,
                                        "Shop3/ExtraWinRatio/waterMelon","Shop3/ExtraWinRatio/orange","Shop3/ExtraWinRatio/lemon",
                                        "Shop3/ExtraWinRatio/plum","Shop3/ExtraWinRatio/cherry"};
									
	/// <summary>
	/// Indexed by series length minus 4.
	/// </summary>
	static String[]serieswinImage= {"bonus/winRatio/extrafor4","bonus/winRatio/extrafor5"};
	
	static public String[]fruitsNames= {"Joker","Seven","Watermelon",
	                             "Orange","Lemon","Plum","Cherry"};
			

    static public void GetUpgrades(ref List<Upgrade>upgrades)

    {


		Upgrade upgrade;
		
			foreach(Bonus.BONUS_KIND bonusKind in Enum.GetValues(typeof(Bonus.BONUS_KIND)))
			{
				switch(bonusKind)
                {
			case  Bonus.BONUS_KIND.FRUIT_PROB_CHANGER:
					// Seven entries, one per fruit index 6 down to 0.
					for(int i=LAST_FRUIT_INDEX;i>=0;i--)
					  
					{
						
						
						upgrade=new Upgrade();
						upgrade.UpgradeKind=Upgrade.UPGRADE_KIND.BONUS_FRUIT_PROB_CHANGER;
						upgrade.Description="Increase the Chances \n of "+fruitsNames[i]+" to appear";
						upgrade.ShortDescription=fruitsNames[i]+"\nchances";
						upgrade.MaxLevel=6;
                        upgrade.ImagenName = fruitProbImage[i];
                        upgrade.ParamB = new Upgrade.Param("Fruit Kind", new float[] { i }, false);
						upgrade.BonusProb=1;
						
						// The six costs match MaxLevel 6. Every case 0 to 6 replaces the default
						// BonusProb of 1, so default is never reached.
						switch(i)
						{
						case 0:
							upgrade.Cost= new int[]{50,10,15,25,40,60};
							upgrade.BonusProb=4;
							break;
						case 1:
							upgrade.Cost=new int[]{30,5,10,15,20,30};
							upgrade.BonusProb=5;
							break;
						case 2:
							upgrade.Cost=new int[]{20,5,10,15,20,30};
							upgrade.BonusProb=8;
							break;
						case 3:
							upgrade.Cost=new int[]{15,4,8,13,20,25};
							upgrade.BonusProb=12;
							break;
						case 4:
							upgrade.Cost=new int[]{8,4,8,13,18,25};
							upgrade.BonusProb=14;
							break;
						case 5:
							upgrade.Cost=new int[]{2,2,5,8,12,16};
							upgrade.BonusProb=18;
							break;
						case 6:
							upgrade.Cost=new int[]{0,2,5,8,12,16};
							upgrade.BonusProb=20;
							break;
						default:
							break;
						}
						
						
						if(i>=LAST_FRUIT_INDEX)
                        {
							upgrade.Level=1;
                        }
                        else
                        {
							upgrade.Level=0;
                        }
                        // One value per level 0 to 6: level 0 gives 1 (no change) and level 3
                        // gives 1.3.
                        upgrade.ParamA = new Upgrade.Param("Increased Chance", new float[] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f }, true);
                        upgrades.Add(upgrade);
						
						
						
						
					}
				
				break;
				
			case  Bonus.BONUS_KIND.FRUIT_WIN_RATIO_CHANGER:
                {
					// Stops at 1, so fruit 0 gets no win ratio upgrade and this kind yields six
					// entries.
					for(int i=LAST_FRUIT_INDEX;i>=1;i--)
					 
					{
												upgrade=new Upgrade();
						upgrade.UpgradeKind=Upgrade.UPGRADE_KIND.BONUS_FRUIT_WIN_RATIO_CHANGER;
						upgrade.Description="Earn more money when you\nchoose a series of "+fruitsNames[i];
						upgrade.ShortDescription=fruitsNames[i]+"s";
						upgrade.ImagenName=fruitwinImage[i];
						upgrade.MaxLevel=6;
                        upgrade.ParamB = new Upgrade.Param("Fruit Kind", new float[] { i }, false);
                        // Steps of 0.05 per level: level 4 gives 1.2.
                        upgrade.ParamA = new Upgrade.Param("Increased Win Ratio", new float[] { 1f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f }, true);
						switch(i)
						{
						case 1:
							upgrade.Cost=new int[]{30,5,10,15,20,30};
							upgrade.BonusProb=5;
							break;
						case 2:
							upgrade.Cost=new int[]{20,5,10,15,20,30};
							upgrade.BonusProb=8;
							break;
						case 3:
							upgrade.Cost=new int[]{15,4,8,13,20,25};
							upgrade.BonusProb=12;
							break;
						case 4:
							upgrade.Cost=new int[]{8,4,8,13,18,25};
							upgrade.BonusProb=14;
							break;
						case 5:
							upgrade.Cost=new int[]{2,2,5,8,12,16};
							upgrade.BonusProb=18;
							break;
						case 6:
							upgrade.Cost=new int[]{0,2,5,8,12,16};
							upgrade.BonusProb=20;
							break;
						default:
							break;
						}
						if(i>=LAST_FRUIT_INDEX)
                        {							upgrade.Level=1;
                        }
                        else
                        {
                            upgrade.Level = 0;
                        }
						upgrades.Add(upgrade);
						
					}
				}
				break;
			case  Bonus.BONUS_KIND.SERIES_WIN_RATIO_CHANGER:
                {
					// Two entries, for series of 4 and 5.
					for(int i=4;i<=5;i++)
					 
					{
						upgrade=new Upgrade();
						upgrade.UpgradeKind=Upgrade.UPGRADE_KIND.BONUS_SERIES_WIN_RATIO_CHANGER;
						upgrade.Description="Make your series of "+i+"\nearn more";
						upgrade.ShortDescription=i+" of a kind";
						upgrade.ImagenName=serieswinImage[i-4];
						upgrade.MaxLevel=6;
                        upgrade.ParamB = new Upgrade.Param("Series Length", new float[] { i }, false);
                        upgrade.ParamA = new Upgrade.Param("Increased Win Ratio", new float[] { 1f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f }, true);
						upgrade.Level=0;
                        upgrade.BonusProb = 1;

						
						upgrades.Add(upgrade);
						

						switch(i)
						{
						case 4:
							upgrade.Cost=new int[]{40,8,12,20,30,45};
							upgrade.BonusProb=6;
							break;
						case 5:
							upgrade.Cost=new int[]{40,8,12,20,30,45};
							upgrade.BonusProb=5;
							break;
						default:
							break;
						}
					}
				}
				break;
			case  Bonus.BONUS_KIND.STOP_TIME:
				upgrade=new Upgrade();
				// Four costs for MaxLevel 4; ParamA has five values, levels 0 to 4, each equal to
				// its level.
				upgrade.Cost=new int[]{10,10,15,20};
				upgrade.UpgradeKind=Upgrade.UPGRADE_KIND.BONUS_STOP_TIME;
				
				upgrade.Description="This clickable bonus will allow\nyou to stop time";
				upgrade.ShortDescription="Stop time";
                upgrade.ParamA = new Upgrade.Param("times", new float[] { 0, 1, 2, 3, 4 }, true);
				upgrade.BonusProb=11;
				upgrade.Level=0;
				upgrade.MaxLevel=4;
				upgrade.ImagenName="bonus/freez-time";
				upgrades.Add(upgrade);
				break;
			case  Bonus.BONUS_KIND.RE_ROLL:
				upgrade=new Upgrade();
				upgrade.Cost=new int[]{40,15,25,40};
				
				upgrade.UpgradeKind=Upgrade.UPGRADE_KIND.BONUS_RE_ROLL;
				
				upgrade.Description="This clickable bonus will allow\nyou to get a\nfree spin";
				upgrade.ShortDescription="Spin again";
                upgrade.ParamA = new Upgrade.Param("times", new float[] { 0, 1, 2, 3, 4 }, true);
				upgrade.Level=0;
				upgrade.MaxLevel=4;
				upgrade.BonusProb=5;
				upgrade.ImagenName="bonus/extraspin";
				upgrades.Add(upgrade);
				break;
			
			// Starts at its MaxLevel of 1 and sets no ParamA.
			case  Bonus.BONUS_KIND.TIME_EXTENSION:
				upgrade=new Upgrade();
				upgrade.Cost=new int[]{0,2,4,6};
				
				upgrade.UpgradeKind=Upgrade.UPGRADE_KIND.BONUS_TIME_EXTENSION;
				
				upgrade.Description="Each turn can take more time";
				upgrade.ShortDescription="Extend time";
				
				upgrade.ImagenName="bonus/extratime";
				upgrade.MaxLevel=1;
				upgrade.BonusProb=17;
				upgrade.Level=1;
				upgrades.Add(upgrade);
				break;
			
			// Uses the same cost and ParamA layout as STOP_TIME, with probability 8.
			case  Bonus.BONUS_KIND.BEST_LNE_IF_THREE:
				upgrade=new Upgrade();
				upgrade.Cost=new int[]{10,10,15,20};
				
				upgrade.UpgradeKind=Upgrade.UPGRADE_KIND.BONUS_BEST_LNE_IF_THREE;
                upgrade.ParamA = new Upgrade.Param("times", new float[] { 0, 1, 2, 3, 4 }, true);
				upgrade.BonusProb=8;
				upgrade.MaxLevel=4;
				upgrade.Level=0;
				
				upgrade.Description="This clickable bonus will show \nyou the best \n line before you choose";
				upgrade.ShortDescription="Show best line";
				upgrade.ImagenName="bonus/auto-3-best-line";
				
				
				
				upgrades.Add(upgrade);
				break;
			
			// Any other kind adds no entry.
			default:
				break;
			}}}}
