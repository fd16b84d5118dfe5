namespace Play
{
	static class MapScene
	{
		public static void Build() { }
	}
}
