public class CrownTreasureState {
    /// <summary>
    /// The int values are saved by Save, so reordering these members changes how stored states
    /// load.
    /// </summary>
    public enum Type {
        Locked, // ●이미 잠금상태
        Unlocked, // ●이미 잠금해제된 상태
        Unlocking // ●잠금해제 중
    }
}
