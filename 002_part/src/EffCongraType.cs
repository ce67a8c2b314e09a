/// <summary> Big-win banner types, by rising win multiple (10, 25, 50, 75). </summary>
public enum EffCongraType {
    Empty,
    Amazing,
    Fantastic,
    Bravo,
    Perfect,
}
