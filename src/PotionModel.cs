/// <summary>
/// A power-up: its id (1 to 3) and its name, which is also its slot and sprite name.
/// </summary>
public class PotionModel
{
    public int id;
    public string name;

    public PotionModel(int id, string name)
    {
        this.id = id;
        this.name = name;
    }
}
