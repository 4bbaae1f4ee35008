/*
 * Static slots holding a level for a test run, plus a flag.
 */
namespace Assets.EditorGame.src.TestLevel
{
    public class TestLevelInfo
    {
        public static Level LevelInfo;

        public static bool IsEditorGame = false;
    }
}
