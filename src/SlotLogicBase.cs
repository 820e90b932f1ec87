using System;

using UnityEngine;




/// <summary>
/// Reel engine: every wheel holds numberOfSymbolsOnWheel symbol ids in 0..numberOfTypesOsSymbols-1,
/// and numberOfFrontSymbols of them face the player.
/// </summary>
public class SlotLogicBase : SlotLogicInterface

{

	public int numberOfTypesOsSymbols=7;

	//symbols distribution in arrays

	public double[] probs;

	

	//holds the accumalative probabilty from the above...

	protected double[] accumatltiveProbs;

	

	//the arrays holding the symbols...

	protected int[][] symbols;

	

	//symbols in front, subset of the above...

	protected int[][] Frontsymbols;

	public int[] wheelLocations;

	

	protected FingerAlgo fingeralgo;//hold fingers

	//wheels data.

	

	protected int numberOfWheels;

	protected int numberOfSymbolsOnWheel;

	//this is the 3 that each time you can win

	protected int numberOfFrontSymbols;

	

	protected float INITIATL_TIME_FOR_CHOOSING=5;//user has n seconds to make a choice.

	protected float timeLimitForChoosing=5;//user has n seconds to make a choice.

	

	

	//constructor....

	public SlotLogicBase (int numberOfWheels,int numberOfSymbolsOnWheel,int numberOfFrontSymbols)

	

	{

		this.numberOfWheels=numberOfWheels;

		this.numberOfSymbolsOnWheel=numberOfSymbolsOnWheel;

		this.numberOfFrontSymbols=numberOfFrontSymbols;

		fingeralgo=new FingerAlgo(this.numberOfWheels,this.numberOfFrontSymbols);

		wheelLocations=new int[numberOfWheels];

		// The order matters: probs must exist before the cumulative table is built, and both
		// before any symbols are drawn.
		InitSymbolsProb();

		CalcAccumaltiveProbces();

		InitSymbols();

		timeLimitForChoosing=INITIATL_TIME_FOR_CHOOSING;

		

	}

	

	

	protected virtual void InitSymbolsProb()

	

	{

		// Subclasses fill probs; left as zeros, the sum is 0 and every cumulative value becomes
		// NaN.
		this.probs=new double[numberOfTypesOsSymbols];

		this.accumatltiveProbs=new double[numberOfTypesOsSymbols];

		

	}

	

	

	public void CalcAccumaltiveProbces()

	

	{

		double sum=0;

		for(int i=0;i<numberOfTypesOsSymbols;i++)

		

		{

			sum=sum+probs[i];

		}

		

		double tempSum=0;

		

		for(int i=0;i<numberOfTypesOsSymbols;i++)

		

		{

			tempSum=tempSum+probs[i];

			// Normalises to a running total ending at 1, e.g. probs {1,1,2} give {0.25,0.5,1}.
			accumatltiveProbs[i]=tempSum/sum;

		}

	}

	

	//start off symbols for the first time..

	protected void InitSymbols()

	

	{

		//its always good to randomize where we start from...

		int rndStartIndex=(int)((UnityEngine.Random.value)*1000);

		

		//locate array for the symbols.

		this.symbols=new int[numberOfWheels][];

		for(int i=0;i<numberOfWheels;i++)

		

		{

			//locate array for each wheel.

			symbols[i]=new int[numberOfSymbolsOnWheel];

			// Symbols cycle through the types from a random offset, so each type appears in turn
			// until the first ReArrangeWheel.
			for(int j=0;j<numberOfSymbolsOnWheel;j++)

			

			{

				//we are equally indexed, so if we specify 8 symbols, they would be distrubuted accordingly!

				//the array modulates the initial value.

				symbols[i][j]=(j+rndStartIndex)%numberOfTypesOsSymbols;

			}

		}

		

		this.Frontsymbols=new int[numberOfWheels][];

		for(int i=0;i<numberOfWheels;i++)

		

		{

			//locate each wheel.

			Frontsymbols[i]=new int[numberOfFrontSymbols];

		}

		

		

	}

	

	

	public void StartNewRoll(){

		ReArrangeWheel ();

	}

	

	

	public virtual void ReArrangeWheel(){

		for (int iWheel = 0; iWheel < numberOfWheels; iWheel++) {

			for (int j = 0; j < numberOfSymbolsOnWheel; j++) {

				float rand=UnityEngine.Random.value;

				//going over the accumlative, to enumerate points that determine probability of each symbol..

				int k=0;

				// The first k whose cumulative value reaches rand wins; k stops at the last type,
				// so any rounding shortfall in the total still gives a valid symbol.
				for(k=0;(k<numberOfTypesOsSymbols-1 && rand>accumatltiveProbs[k]);k++)

				

				{

				}

				

				symbols[iWheel][j]=k;

			}

			//rnd Wheel location..

			wheelLocations[iWheel]=(((int)((UnityEngine.Random.value)*numberOfSymbolsOnWheel))%numberOfSymbolsOnWheel);

			// Must run after wheelLocations is set, because the front row is read from the wheel
			// offset.
			setFrontSymbolsFromSymbols(iWheel);

		}

		// Choices from the previous roll are cleared so they cannot apply to the new symbols.
		fingeralgo.clean();

		

		

	}

	

	//after we locate the wheels in each position, we need to locate the symbols in the front rows...

	protected void setFrontSymbolsFromSymbols(int iWheel){

		for (int j = 0; j < numberOfFrontSymbols; j++) {

			//locate at wheel symbol array

			int symInWheelArray=((j+wheelLocations[iWheel]+numberOfSymbolsOnWheel)%numberOfSymbolsOnWheel);

			//copy the value

			Frontsymbols[iWheel][j]=symbols[iWheel][symInWheelArray];

			

		}

	}

	

	

	

	public int[] getSymbolsForWheel (int wheelNumber)

	

	{

		return symbols[wheelNumber];

	}

	public int GetPressedSymbolIndex (int wheelNumber)

	

	{

		int fingerIndex=fingeralgo.getPreseedInWheel(wheelNumber);

		if(fingerIndex==-1)

		

		{

			return -1;

		}

		//else....

		return (fingerIndex+wheelLocations[wheelNumber]+numberOfSymbolsOnWheel)%numberOfSymbolsOnWheel;

	}

	

	public PressedWheelsData getFrontPressedWheelData(){

		return fingeralgo.getPressed ();

	}

	public int GetFrontPressedSymbolIndex (int wheelNumber)

	

	{

		return fingeralgo.getPreseedInWheel(wheelNumber);

	}

	

	public int GetFrontPressedSymbolForWheel (int wheelNumber)

	{

		int fingerIndex=fingeralgo.getPreseedInWheel(wheelNumber);

		// The upper bound is fixed at 2, which suits three front symbols; any other front count
		// needs a matching check.
		if(fingerIndex<0 || fingerIndex>2)

		

		{

			

			return -1;

		}

		

		

		return Frontsymbols[wheelNumber][fingerIndex];

	}

	

	public void setTouchConstratins(Vector3 downLeft,Vector3 topRight){

		this.fingeralgo.setTouchConstratins (downLeft,topRight);

	}

	

	public virtual bool HandleTouch(TouchCombined.SlotMachinetouch touchPos,bool [] wheelsSpinning)

	

	{

		return fingeralgo.handleTouch (touchPos,wheelsSpinning);

		

	}

	

	public virtual bool AreAllWheelsChosen(){

		if (fingeralgo.GetNumberOfWheelsPressed() == numberOfWheels) {	

			return true;

		}

		

		//else...

		return false;

	}

	

	public void ForceChoose(){

		fingeralgo.ForceChoose ();

	}

	

	

	public float GetTimeLimitForChoosing(){

		return timeLimitForChoosing;

	}

	



	public int GetNumberOfWheels() {

		return this.numberOfWheels;

	}



}
