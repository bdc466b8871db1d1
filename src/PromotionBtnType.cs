/// <summary>
/// The kind of a promotion's button; no promotion names one yet.
/// </summary>
public enum PromotionBtnType {
}
