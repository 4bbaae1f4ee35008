namespace Game.Tests
{
    using System.Collections.Generic;
    using Xunit;

    /// <summary>
    /// Facebook is not reached, so every flow ends where the code sends a signed-out
    /// player.
    /// </summary>
    public class SocialTests
    {
        /// <summary>Taps the button; returns what the game logged meanwhile.</summary>
        static string Tap(string name)
        {
            return TestGame.Logged(() => TestGame.Tap(name));
        }

        [Fact]
        public void TheLoginSuggestPopupsLoginLeavesThePlayerSignedOutWithoutAThrow()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            Localytics.Events.Clear();
            PopUpManager.Instance.SetActiveByType(PopUpManager.PopUpType.FacebookLoginSuggest);
            TestGame.Frames(30);
            Assert.Contains("panel FacebookLoginSuggest", TestGame.Screen());

            string log = Tap("OnConfirmButtonHandler");
            // The login answered false (offline); its notice's button ends the popup's callback.
            Assert.Contains("text _label: " + "loginFailed".Translate(), TestGame.Screen());
            log += Tap("_button");

            Assert.DoesNotContain("Exception", log);
            Assert.Null(GameHost.FindActive("_waitingScreen"));
            Assert.DoesNotContain("panel FacebookLoginSuggest", TestGame.Screen());
            Assert.DoesNotContain("panel OneButton", TestGame.Screen());
            Assert.Contains("tagScreen LoginFacebook", Localytics.Events);
            Assert.False(Profile.Instance.GameDataContainer.IsFacebookSessionWasActivated);
        }

        /// <summary>
        /// A player the caller takes as signed in (the session's login event sends the map to the
        /// friends cache, which answers offline) confirms the logout: the map has no friends, the
        /// gold stays and the callback is told signed out.
        /// </summary>
        [Fact]
        public void LogoutClearsTheMapsFriendsAndKeepsTheGold()
        {
            TestGame.Fresh();
            GameHost.Start(false);
            Tap("OnGameButtonClicked");
            Profile.Instance.GameSessionContainer.Gold = 70;
            FacebookMapController map = Singleton<FacebookMapController>.Instance;
            map.OnFacebookLogined(true);
            TestGame.Frames(30);
            // A second login event starts no second poll: in the interval after it, its own fetch
            // and the first poll's.
            int fetches = 0;
            SingletonGameObject<FriendsCacheManager>.Instance.EventFriendsProfilesGeted += profiles => fetches++;
            map.OnFacebookLogined(true);
            TestGame.Frames(121 * 60);
            Assert.Equal(2, fetches);
            var answers = new List<bool>();

            Singleton<FacebookSessionManager>.Instance.ChangeUserLoginState(answers.Add, false, true);
            TestGame.Frames(30);
            Assert.Contains("text _label: " + "doYouWantLogoutFromFacebook".Translate(), TestGame.Screen());
            string log = Tap("_secondButton");

            Assert.DoesNotContain("Exception", log);
            Assert.Equal(new[] { false }, answers);
            Assert.Empty(map.Data);
            Assert.Equal(70, Profile.Instance.GameSessionContainer.Gold);
            Assert.False(Profile.Instance.GameDataContainer.IsFacebookSessionWasActivated);
            Assert.Contains("panel Company", TestGame.Screen());
        }

        /// <summary>
        /// The session is never valid, so both checks ask the player to log in; declining answers
        /// the caller "not valid".
        /// </summary>
        [Theory]
        [InlineData(false, "FacebookSessionExpired")]
        [InlineData(true, "doYouWantLoginInFacebook")]
        public void ASessionCheckDeclinedAnswersNotValid(bool withLogin, string question)
        {
            TestGame.Fresh();
            GameHost.Start(false);
            var answers = new List<bool>();

            if (withLogin)
            {
                Singleton<FacebookSessionManager>.Instance.CheckFacebookSessionWithAbilityLogin(answers.Add);
            }
            else
            {
                Singleton<FacebookSessionManager>.Instance.CheckFacebookSessionWithAbilityReducing(answers.Add);
            }
            TestGame.Frames(30);
            Assert.Contains("text _label: " + question.Translate(), TestGame.Screen());
            Assert.Empty(answers);
            Tap("_firstButton");

            Assert.Equal(new[] { false }, answers);
            Assert.DoesNotContain("panel TwoButtons", TestGame.Screen());
        }
    }
}
