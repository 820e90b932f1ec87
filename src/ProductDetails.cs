/*
 * Holds the display data for one shop item: name, header, description, image, price and price
 * image, along with the click handler to run when the item is chosen. Both constructors leave
 * priceImage as None. The full constructor sets every other field through the virtual properties,
 * so a subclass override also runs during construction.
 */
using UnityEngine;

public class ProductDetails  {

    protected SlotMachineButton.ClickHandler action;
    protected string name;
    protected string descritption;
    protected string headerString;
    protected string image;
    protected string price = "";
    protected string priceImage = "None";

    public ProductDetails () {


    }

    public ProductDetails (string aname, string aHeaderString,
                                    string aPrice,
                                    string aImage, string aDescription,
                                    SlotMachineButton.ClickHandler onClicked) {

        Name = aname;
        HeaderString = aHeaderString;
        Image = aImage;
        Descritption = aDescription;
        Action = onClicked;
        Price = aPrice;


    }

    public virtual string Name {
        set { name = value; }
        get { return name; }
    }


    public virtual string HeaderString {
        set { headerString = value; }
        get { return headerString; }
    }

    /// <summary>
    /// An item counts as locked only when its header text is exactly Unlock; a null header, as left
    /// by the empty constructor, throws here.
    /// </summary>
    public virtual bool IsLocked {
        get { return headerString.Equals("Unlock"); }
    }

    public virtual string Descritption {
        set { descritption = value; }
        get { return descritption; }
    }

  
    public virtual SlotMachineButton.ClickHandler Action {
        set { action = value; }
        get { return action; }
    }

    public virtual string Image {
        set { image = value; }
        get { return image; }
    }

    public virtual string Price {
        set { price = value; }
        get { return price; }
    }

    public virtual string PriceImage {
        set { priceImage = value; }
        get { return priceImage; }
    }
}
