/// <summary>
/// Read-only description of one level variant: its id, LEVEL_TYPE, hole and plane counts, and the
/// multiplier applied to GameMetaData.HOLE_SIZE. Level reads LevelType to choose a layout and
/// HoleSizeMultiplier to size gaps.
/// </summary>
public class LevelTypeModel {

    private int type_id;
    private LEVEL_TYPE type;
    private int holes_num;
    private float hole_size_multiplier;
    private int planes_num;
    
    public LevelTypeModel(int type_id, LEVEL_TYPE type, int holes_num, float hole_size_multiplier, int planes_num) {
        this.type_id = type_id;
        this.type = type;
        this.holes_num = holes_num;
        this.hole_size_multiplier = hole_size_multiplier;
        this.planes_num = planes_num;
    }

    public int TypeId {
        get { return type_id; }
    }

    public LEVEL_TYPE LevelType {
        get { return type; }
    }

    public int HolesNum {
        get { return holes_num; }
    }

    public float HoleSizeMultiplier {
        get { return hole_size_multiplier; }
    }

    public int PlanesNum {
        get { return planes_num; }
    }
}
