/*
 * Drives the level editor through GameHost.Execute with tap, input, drag and frames commands, then
 * checks the files it writes and the screen it leaves. Folder gives each test a fresh data folder,
 * starts the host in editor mode and creates the named levels through the new-file popup; Run
 * sends commands one after another, each acting on the screen the previous one left. The
 * constructor clears editor statics before each test, because they survive a restart of the
 * engine. Tests that reopen a level call TestGame.Restart on the same folder and start the host
 * again, so only the files on disk carry state between the two runs.
 */
namespace Game.Tests
{
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Assets.EditorGame.src.TestLevel;
    using Assets.EditorGame.src.UIscript.levelEdit.Paths.PathData;
    using Assets.Scripts.GameLogic;
    using UnityEngine;
    using UnityEngine.UI;
    using Xunit;

    /// <summary>
    /// The level editor (host `--editor`) and its test run, as a user types it.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one. GetField
        /// returns null if the private static field is renamed, and SetValue then throws, failing
        /// every test here.
        /// </summary>
        public EditorTests()
        {
            // The editor's statics outlive the engine: the balance file's model keeps its folder.
            typeof(LocationModel).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The refused test run checks that this stays null, so it must not keep a level from
            // an earlier test.
            TestLevelInfo.LevelInfo = null;
            // Each test starts in this edit state, whatever the previous test left behind.
            PathsManager.StateEdit = "Add Node";
        }

        static void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                // Whatever the command writes is discarded; the tests read the screen and the
                // files instead.
                GameHost.Execute(command, TextWriter.Null);
            }
        }

        static string Folder(params string[] levels)
        {
            // Fresh returns the folder that the level files and LocationsBalance.xml are written
            // to.
            string folder = TestGame.Fresh();
            GameHost.Start(true);
            foreach (string level in levels)
            {
                // Each name goes through the same popup a user fills in, so the file appears under
                // the folder's Levels directory as name.xml.
                Run("tap OnClickNew", "input InputName " + level, "tap onOk");
            }
            return folder;
        }

        [Fact]
        public void EditedLevelIsSavedAndReopensTheSame()
        {
            string folder = Folder("a1");
            // Adds a path, drags a node and the hero, gives the third line another layer and
            // shadow and scales a node to 0.4, adds a second wave with a typed speed and a Seq2X
            // count, sets the three star thresholds and saves.
            Run("tap a1.xml", "tap a1.xml", "tap OnClickPathBtn", "tap OnClickAddPath",
                "tap LinePrefab(Clone)", "drag NodePrefab(Clone) 100 -60", "drag DalrivioPrefab(Clone) 50 40",
                "tap SelectLayer", "tap LinePrefab(Clone)", "tap SelectRight", "tap SelectBottom", "tap NodePrefab(Clone)", "input SliderScaleNode 0.4",
                "tap OnClickPathEdit", "tap OnClickEdit", "tap NewWave", "tap WavesElement(Clone)", "input Speed 999", "input Seq2X 5", "tap OnBackBtn", "tap OnBackBtn",
                "tap OnClickSettingsBtn", "tap OnClickStarSetting", "input Star1 100", "input Star2 200", "input Star3 300", "tap OnBackBtn",
                "tap OnClickFileBtn", "tap OnClickSaveLevel");

            string file = Path.Combine(folder, "Levels", "a1.xml");
            string saved = File.ReadAllText(file);
            Level level = MainSerializator.Deserialize<Level>(saved);
            LevelInfo.Path path = Assert.Single(level.Paths);
            Assert.Equal(4, path.Nodes.Count);
            // Only the scaled node differs; the other three keep the default of 0.5625.
            Assert.Equal(new[] { 0.5625f, 0.5625f, 0.4f, 0.5625f }, path.Nodes.Select(node => node.ScaleMob));
            // Only the line edited after SelectLayer carries layer 1 and shadow 2.
            Assert.Equal(new[] { 1, 1, 2 }, path.Lines.Select(line => line.Shadow));
            Assert.Equal(new[] { 0, 0, 1 }, path.Lines.Select(line => line.Layer));
            // The typed speed is held to the input's limit.
            Assert.Equal(new[] { 60, 300 }, path.WaveRules.Select(wave => wave.Speed));
            Assert.Equal(5, path.WaveRules[1].MobsInfo[MobsInfo.SequenceTypes.S2X]);
            Assert.Equal(new[] { 100, 200, 300 }, new[] { level.LevelSettings.Star1, level.LevelSettings.Star2, level.LevelSettings.Star3 });
            // A non-zero X shows that the dragged hero position was written.
            Assert.NotEqual(0f, level.LevelSettings.SemPosition.X);

            // Reopened, on a window grown to 1920x1080 once the level is shown.
            TestGame.Restart(folder);
            GameHost.Start(true);
            Run("tap a1.xml", "tap a1.xml");
            // The resolution changes only after the level has been laid out, and the two frames
            // let the change take effect before the second save.
            UnityEngine.Screen.SetResolution(1920, 1080, true);
            Run("frames 2", "tap OnClickFileBtn", "tap OnClickSaveLevel");

            // A byte-for-byte match means that nothing saved drifts with the window size.
            Assert.Equal(saved, File.ReadAllText(file));
        }

        /// <summary>A level whose background the catalogue lacks takes the one whose icon is tapped.</summary>
        [Fact]
        public void BackgroundIsTakenFromTheTappedIcon()
        {
            string folder = Folder("a1");
            string file = Path.Combine(folder, "Levels", "a1.xml");
            // The file now names a background that the catalogue lacks.
            File.WriteAllText(file, File.ReadAllText(file).Replace("b-01", "b-99"));
            TestGame.Restart(folder);
            GameHost.Start(true);

            // No save command is sent: returning to the editor from the background screen is
            // expected to rewrite the file itself.
            Run("tap a1.xml", "tap a1.xml", "tap OnClickSettingsBtn", "tap OnClickBackground", "tap BackgroundIcon(Clone)", "tap OnBackToEditor");

            Assert.Equal("b-01", MainSerializator.Deserialize<Level>(File.ReadAllText(file)).LevelSettings.BackgroundName);
        }

        [Theory]
        [InlineData("", "")]
        [InlineData("a1", "Введите другое имя файла")]
        public void NewFileNeedsANameNotTaken(string name, string shown)
        {
            string folder = Folder("a1");

            // An empty name and a name already taken must both be refused, and neither may create
            // a file.
            Run("tap OnClickNew", "input InputName " + name, "tap onOk");

            // The popup's text field shows the refusal, or stays empty when no name was given.
            Assert.Equal(shown, GameHost.FindActive("InputTxt").GetComponent<Text>().text);
            Assert.Equal("a1.xml", Path.GetFileName(Assert.Single(Directory.GetFiles(Path.Combine(folder, "Levels")))));
            Run("tap OnCancel");
            Assert.Null(GameHost.FindActive("PopupNameFile(Clone)"));
            // The file list still has only the first level's entry.
            Assert.Equal(1, GameHost.FindActive("ContentGrid").transform.childCount);
        }

        [Fact]
        public void TestRunIsRefusedWhilePathsHaveUnequalWaveCounts()
        {
            Folder("a1");
            // The first path gets an extra wave and the second path, added afterwards, does not,
            // so the counts differ when the test run is tapped.
            Run("tap a1.xml", "tap a1.xml", "tap OnClickPathBtn", "tap OnClickAddPath",
                "tap OnClickPathEdit", "tap OnClickEdit", "tap NewWave", "tap OnBackBtn", "tap OnBackBtn",
                "tap OnClickAddPath", "tap OnClickTestBtn");

            Assert.Equal("Количество волн у всеx путей должно быть одинаковым", GameHost.FindActive("_label").GetComponent<Text>().text);
            // The editor canvas is hidden while the message is shown, and no level is handed to
            // the test run.
            Assert.Null(GameHost.FindActive("LevelEditCanvas(Clone)"));
            Assert.Null(TestLevelInfo.LevelInfo);
            // Dismissing the message returns to the editor without starting the test run.
            Run("tap _button");
            Assert.NotNull(GameHost.FindActive("LevelEditCanvas(Clone)"));
            Assert.Null(GameHost.FindActive("ReturnToEditorCanvas(Clone)"));
        }

        [Fact]
        public void TestRunPlaysTheEditedLevelAndComesBack()
        {
            Folder("a1");
            Run("tap a1.xml", "tap a1.xml", "tap OnClickPathBtn", "tap OnClickAddPath", "tap OnClickTestBtn", "frames 30");

            LevelController game = Singleton<GameLogicManager>.Instance.LevelController;
            // The test run plays the very level object that the editor handed over, not a copy
            // read from disk.
            Assert.Same(TestLevelInfo.LevelInfo, game.level);
            // The chain rolls along the level's one path.
            PathController path = Assert.Single(game.pathController);
            // The front is the largest path position among the mobs on screen; five frames later
            // it must have grown.
            float front = path.Groups.AllMobsOnScreen().Max(mob => mob.PositonInPath);
            Run("frames 5");
            Assert.True(path.Groups.AllMobsOnScreen().Max(mob => mob.PositonInPath) > front);
            // The chain reaches the end: the test run only pauses, without the game's end popups.
            Run("frames 600");
            Assert.True(Singleton<PauseManager>.Instance.IsPausing);
            Assert.Null(GameHost.FindActive(PopUpManager.PopUpType.Loose.ToString()));
            Assert.Null(GameHost.FindActive("LevelEditCanvas(Clone)"));

            // The game objects of the test run are removed when the editor comes back.
            Run("tap OnBackToEditor");

            Assert.NotNull(GameHost.FindActive("LevelEditCanvas(Clone)"));
            Assert.Null(GameHost.FindActive("ReturnToEditorCanvas(Clone)"));
            Assert.Null(GameHost.FindActive("GameTest"));
        }

        [Fact]
        public void CommitWritesEveryFilesSavedLevelRenumbered()
        {
            string folder = Folder("a1", "b1");
            // Only b1 is edited, with a dragged hero and a first star threshold of 7; a1 keeps its
            // defaults.
            Run("tap b1.xml", "tap b1.xml", "drag DalrivioPrefab(Clone) 50 40", "tap OnClickSettingsBtn", "tap OnClickStarSetting", "input Star1 7", "tap OnBackBtn",
                "tap OnClickFileBtn", "tap OnClickLocationManager", "tap OnCommit");

            var balance = MainSerializator.Deserialize<LocationsDataContainer>(File.ReadAllText(Path.Combine(folder, "LocationsBalance.xml")));
            Location location = Assert.Single(balance.Locations);
            // Levels are renumbered 1 and 2 in the committed balance, in the order a1, b1.
            Assert.Equal(new[] { 1, 2 }, location.Levels.Select(level => level.LevelSettings.Number));
            Assert.Equal(new[] { 0, 7 }, location.Levels.Select(level => level.LevelSettings.Star1));
            // Sam stays where he was dragged.
            Assert.NotEqual(0f, location.Levels[1].LevelSettings.SemPosition.X);
            // b1's own file still holds number 1, so the renumbering is written only into the
            // balance file.
            Assert.Equal(1, MainSerializator.Deserialize<Level>(File.ReadAllText(Path.Combine(folder, "Levels", "b1.xml"))).LevelSettings.Number);
        }
    }
}
