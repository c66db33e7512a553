/// <summary>
/// Five states valued 0 to 4: Inactive, three numbered bubble steps, then Active.
/// </summary>
public enum BubbleState {
  Inactive,
  BubbleOne,
  BubbleTwo,
  BubbleThree,
  Active,
}
