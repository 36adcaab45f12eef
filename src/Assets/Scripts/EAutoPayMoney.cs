public static class EAutoPayMoney
{
	public const int auto6 = 6;
	public const int auto18 = 18;
}
