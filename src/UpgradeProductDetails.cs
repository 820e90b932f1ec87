/*
 * Presents an Upgrade as a shop ProductDetails; each property reads the wrapped upgrade when it is
 * asked.
 */
using System;



public class UpgradeProductDetails : ProductDetails

{	

	Upgrade upgrade;

	

	public UpgradeProductDetails (Upgrade aUpgrade, SlotMachineButton.ClickHandler onClicked)

	{

		Action = onClicked;

		upgrade = aUpgrade;

	}

	

	public override string Name

	{

		get

		{

			return upgrade.ShortDescription;

		}

	}

	

	public override string HeaderString

	{

		get

		{

			// Level 0 gives "Unlock" and matches IsLocked below.
			return upgrade.Level == 0 ? "Unlock" : "Upgrade";

		}

	}

	

	public override bool IsLocked

	{

		get

		{

			return upgrade.Level == 0;

		}

	}

	

	public override string Descritption

	{

		get

		{

			return upgrade.GetFullDesc ();

		}

	}

	

	public override string Image

	{

		get

		{

			return upgrade.ImagenName;

		}

	}

	

	public override string Price

	{

		get

		{

			// Shows the cost at the current level, so Level 2 shows Cost[2]; "NA" when
			// IsUpgradeable is false.
			return upgrade.IsUpgradeable() ? string.Empty + upgrade.Cost[upgrade.Level] : "NA";

		}

	}

	

	public override string PriceImage

	{

		get

		{

			return "Shop3/product/dollars-pack";

		}

	}

}
