/// <summary>
/// An item's id, its kind as the value type E, its name, its price and a locked flag. Only IsLocked
/// can change after construction.
/// </summary>
public class ObjectShell<E> where E : struct {
	private int id;
	
	private E type;
	
	private string name;
	
	private int price;
	
	private bool isLocked;

	public ObjectShell(int id, E type, string name, int price, bool isLocked) {
		this.id = id;
		this.type = type;
		this.name = name;
		this.price = price;
		this.isLocked = isLocked;
	}

    public int Id {
        get { return id; }
    }

    public E Type {
        get { return type; }
    }

	public string Name {
		get { return name; }
	}

	public int Price {
		get { return price; }
	}

	public bool IsLocked {
		get { return isLocked; }
		set { isLocked = value; }
	}

}
