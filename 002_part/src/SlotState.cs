/// <summary> State of the reels: idle or spinning. </summary>
public enum SlotState {
    Ready,
    Moving,
}
