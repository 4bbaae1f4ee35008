/*
 * Checks the profile through a restart on the same folder. A changed and saved profile must come
 * back field by field. A profile whose file or backup is deleted or overwritten must load from the
 * backup, or else be reset and saved again. Load's return value tells whether a saved profile was
 * read.
 */
namespace Game.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Assets.Scripts.GameLogic.Utils;
    using Xunit;

    /// <summary>The profile, as the boot loads it.</summary>
    public class StorageTests
    {
        [Fact]
        public void ChangedAndSavedProfileComesBackAfterRestart()
        {
            // Fresh gives an empty folder; Load fills the profile in memory before its fields are
            // set, and Save writes them there.
            string folder = TestGame.Fresh();
            Profile.Instance.Load();
            GameSessionDataContainer session = Profile.Instance.GameSessionContainer;
            session.Gold = 125;
            session.Stars = 17;
            session.LastOpenedLocation = 2;
            session.AddScoreInfoData(new ScoreInfoDataContainer { Number = 1, Score = 700, Stars = 2 });
            session.AddScoreInfoData(new ScoreInfoDataContainer { Number = 2, Score = 900, Stars = 3 });
            session.BonusesList[BonusType.BallGun] = 4;
            session.BonusesList[BonusType.Minefield] = 1;
            session.CurrentLifesCountDataContainer.CurrentLifesCount = 3;
            session.CurrentLifesCountDataContainer.RespawnTime = 120;
            session.CurrentLifesCountDataContainer.startDateTime = new DateTime(2026, 3, 14, 15, 9, 26);
            Profile.Instance.ProfileSecondVersionContainer.AdditionalLives = 2;
            Profile.Instance.Save();

            // After the restart, the asserts read what the next Load brings back from the folder.
            TestGame.Restart(folder);
            Assert.True(Profile.Instance.Load());

            session = Profile.Instance.GameSessionContainer;
            Assert.Equal(125, session.Gold);
            Assert.Equal(17, session.Stars);
            Assert.Equal(2, session.LastOpenedLocation);
            // Scores are compared as "number:score:stars" strings, in the order they were added.
            Assert.Equal(new[] { "1:700:2", "2:900:3" }, session._scoreList.Select(s => s.Number + ":" + s.Score + ":" + s.Stars));
            Assert.Equal(4, session.BonusesList[BonusType.BallGun]);
            Assert.Equal(1, session.BonusesList[BonusType.Minefield]);
            // A bonus type never set reads 0 after the load.
            Assert.Equal(0, session.BonusesList[BonusType.MagicEraser]);
            Assert.Equal(3, session.CurrentLifesCountDataContainer.CurrentLifesCount);
            Assert.Equal(120, session.CurrentLifesCountDataContainer.RespawnTime);
            Assert.Equal(new DateTime(2026, 3, 14, 15, 9, 26), session.CurrentLifesCountDataContainer.startDateTime);
            Assert.Equal(2, Profile.Instance.ProfileSecondVersionContainer.AdditionalLives);
        }

        /// <summary>
        /// A saved profile with 7 stars, whose file and backup are then left, damaged or deleted:
        /// the backup stands in for a bad file; with neither readable the profile is reset and
        /// saved again.
        /// </summary>
        [Theory]
        [InlineData("missing", "missing", 0)]
        [InlineData("damaged", "kept", 7)]
        [InlineData("damaged", "damaged", 0)]
        public void UnreadableProfileFallsBackToBackupOrIsReset(string file, string backup, int stars)
        {
            string folder = TestGame.Fresh();
            Profile.Instance.Load();
            Profile.Instance.GameSessionContainer.Stars = 7;
            Profile.Instance.Save();
            // The restart comes before the files are spoiled, so the next Load reads the changed
            // files.
            TestGame.Restart(folder);
            Spoil(Path.Combine(folder, "Profile.txt"), file);
            Spoil(Path.Combine(folder, "Profile.backup.txt"), backup);

            // Load returns true only when the file or the backup was read. For example, a damaged
            // file with a kept backup gives true and 7 stars; with neither readable it gives false
            // and 0 stars.
            Assert.Equal(stars != 0, Profile.Instance.Load());

            Assert.Equal(stars, Profile.Instance.GameSessionContainer.Stars);
            if (stars == 0)
            {
                // After a reset the profile is saved again, so a new BinaryStorage for "Profile"
                // can load it.
                Assert.True(new BinaryStorage("Profile").Load());
            }
        }

        /// <summary>
        /// For "missing" the file is deleted, for "damaged" it is overwritten with text that is not
        /// a profile, and for any other word, such as "kept", it is left as it is.
        /// </summary>
        static void Spoil(string path, string how)
        {
            if (how == "missing")
            {
                File.Delete(path);
            }
            else if (how == "damaged")
            {
                File.WriteAllText(path, "PK\u0003\u0004 not a profile");
            }
        }
    }
}
