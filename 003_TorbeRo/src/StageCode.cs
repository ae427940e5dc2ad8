/// <summary>
/// Internal sequence of twenty-nine numbered stages, Stage0 through Stage28, where each member's
/// int value equals the number in its name.
/// </summary>
internal enum StageCode : int
{
    Stage0 = 0,
    Stage1 = 1,
    Stage2 = 2,
    Stage3 = 3,
    Stage4 = 4,
    Stage5 = 5,
    Stage6 = 6,
    Stage7 = 7,
    Stage8 = 8,
    Stage9 = 9,
    Stage10 = 10,
    Stage11 = 11,
    Stage12 = 12,
    Stage13 = 13,
    Stage14 = 14,
    Stage15 = 15,
    Stage16 = 16,
    Stage17 = 17,
    Stage18 = 18,
    Stage19 = 19,
    Stage20 = 20,
    Stage21 = 21,
    Stage22 = 22,
    Stage23 = 23,
    Stage24 = 24,
    Stage25 = 25,
    Stage26 = 26,
    Stage27 = 27,
    Stage28 = 28,
}
