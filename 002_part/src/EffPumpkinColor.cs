/// <summary> Pumpkin colours, numbered as the pumpkin ids of tbl_3rdsolt_item. </summary>
public enum EffPumpkinColor {
    Orange = 1,
    Green = 2,
    Purple = 3,
}
