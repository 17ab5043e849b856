/*
 * Runs the save scene against a local save-cloud folder: game data is uploaded from one device
 * directory and downloaded into another with the code the upload shows. Each device gets its own
 * data directory under DataDir, so local saves stay apart while both reach the same cloud folder.
 * Other tests check that failed downloads leave local data as it was, that a running server
 * process blocks a second start, and that DeleteAll leaves a new player.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    /// <summary>The `save` scene's screens against the save-cloud stand-in, and SaveManager.DeleteAll.</summary>
    public class SaveTests : SceneTest
    {
        // Two devices: app data directories side by side, so both reach the same save-cloud folder (beside them).
        private string Device(string name) => Path.Combine(DataDir, name);

        private void StartOn(string device) => HostRunner.Start("save", dataDir: Device(device));

        private static string TextOf(string path) => StandInLoop.Find(path).GetComponent<Text>().text;

        private static string FieldOf(string path) => StandInLoop.Find(path).GetComponent<InputField>().text;

        private static UserDataModel User => SaveManager.GameData.UserData;

        /// <summary>Uploads through the screen with the given coins saved and returns the code shown.</summary>
        private string UploadCoins(long coins)
        {
            StartOn("a");
            // The coins are set before the click, so the upload carries them.
            User.Coin = coins;
            Assert.True(Commands.Click("Canvas/Upload/Button"));
            Commands.Tick(0.5f);
            return FieldOf("Canvas/Upload/Field");
        }

        private void Download(string code)
        {
            Commands.Type("Canvas/Download/Field", code);
            Assert.True(Commands.Click("Canvas/Download/Button"));
            Commands.Tick(0.5f);
        }

        #region Through the save scene

        [Fact]
        public void UploadShowsProgressAndTheCodeAndASecondClickStartsNothing()
        {
            StartOn("a");
            Assert.True(Commands.Click("Canvas/Upload/Button"));
            Assert.True(SaveManager.Instance.IsStartServerProcess);
            // The second click comes while IsStartServerProcess is set, so only one upload folder
            // appears in save-cloud.
            Assert.True(Commands.Click("Canvas/Upload/Button"));
            Commands.Tick(0.5f);

            var code = FieldOf("Canvas/Upload/Field");
            Assert.Equal("Upload 1/1 1", TextOf("Canvas/Upload/Text"));
            // The shown code is also kept in the app data.
            Assert.Equal(code, SaveManager.AppData.DownloadCode);
            Assert.Single(Directory.GetDirectories(Path.Combine(DataDir, "save-cloud")));
            Assert.False(SaveManager.Instance.IsStartServerProcess);
        }

        [Fact]
        public void DownloadOnAFreshDeviceBringsTheGameDataBack()
        {
            var code = UploadCoins(4321);
            StartOn("b");
            // The new device starts with 0 coins before the download.
            Assert.Equal(0, User.Coin);
            Download(code);
            Assert.Equal("DownLoad 1/1 1", TextOf("Canvas/Download/Text"));
            Assert.Equal(4321, User.Coin);
            Assert.Equal(code, SaveManager.AppData.DownloadCode);

            HostRunner.Start("game", dataDir: Device("b"));   // kept locally, and the game runs on it
            Assert.Equal(4321, SaveManager.GameData.ProgressData.UserCoin);
        }

        [Fact]
        public void AWrongCodeShowsTheError()
        {
            StartOn("a");
            Download("NOSUCHCODE");
            Assert.Equal("Unknown download code: NOSUCHCODE", TextOf("Canvas/Download/Text"));
        }

        [Fact]
        public void TheObjectButtonShowsAndHidesItsObject()
        {
            StartOn("a");
            var target = StandInLoop.Find("Canvas/Toggle/Target");
            Assert.True(Commands.Click("Canvas/Toggle/Button"));
            Assert.False(target.activeInHierarchy);
            Assert.True(Commands.Click("Canvas/Toggle/Button"));
            Assert.True(target.activeInHierarchy);
        }

        [Fact]
        public void DeleteAllLeavesANewPlayerAtTheNextStart()
        {
            StartOn("a");
            var id = SaveManager.AppData.UserID;
            User.Coin = 999;
            Commands.Quit();
            StartOn("a");
            Assert.Equal(999, User.Coin);

            // After DeleteAll and a restart, the coins are 0, OpenAppCount is back to 1, and the
            // UserID is new.
            SaveManager.DeleteAll();
            Commands.Quit();
            StartOn("a");
            Assert.Equal(0, User.Coin);
            Assert.Equal(1, SaveManager.AppData.OpenAppCount);
            Assert.NotEqual(id, SaveManager.AppData.UserID);
        }

        #endregion

        #region Rules

        [Fact]
        public void AFailedDownloadLeavesTheLocalDataUnchanged()
        {
            var code = UploadCoins(4321);
            StartOn("b");
            User.Coin = 55;
            var user = User;
            var errors = new List<string>();
            // An empty code fails first. The cloud host is then unregistered, so the real code
            // fails to resolve.
            SaveManager.Instance.DownLoad("", null, errors.Add, null);
            Commands.Tick(0.5f);
            StandInWeb.Unregister(SaveCloudStandIn.Host);
            SaveManager.Instance.DownLoad(code, null, errors.Add, null);
            Commands.Tick(0.5f);

            Assert.Equal(new[] { "No download code", "Cannot resolve destination host" }, errors);
            // The same UserData instance is still loaded, so neither failure replaced it, and no
            // DownloadCode was stored.
            Assert.Same(user, User);
            Assert.Equal(55, User.Coin);
            Assert.Null(SaveManager.AppData.DownloadCode);
        }

        [Fact]
        public void AServerProcessBlocksASecondStart()
        {
            StartOn("a");
            var codes = new List<string>();
            var downloads = 0;
            // The second Upload and the DownLoad come before any tick, while the first upload
            // holds the server process, so only one code arrives and no download callback fires.
            SaveManager.Instance.Upload(codes.Add, null, null);
            SaveManager.Instance.Upload(codes.Add, null, null);
            SaveManager.Instance.DownLoad("X", () => downloads++, e => downloads++, null);
            Commands.Tick(0.5f);
            Assert.Single(codes);
            Assert.Equal(0, downloads);
        }

        #endregion
    }
}
