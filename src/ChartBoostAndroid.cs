using ChartboostSDK;

public partial class ChartBoostAndroid : IChartBoostBinder
{
  public ChartBoostAndroid()
  {}
}
