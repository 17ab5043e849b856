/*
 * Checks SoundManager's audio sources in the game scene. The first source carries BGM, and the
 * others play SEs, which are either game SEs or random animal cries. The mixer snapshot name, all
 * or bgm_off, shows whether BGM is on. The tests cover BGM not restarting, the spacing of cries,
 * the SE queue starting one per frame, and both switches carrying over a restart.
 */
using System.Collections.Generic;
using System.Linq;
using GameSoundsName;
using UnityEngine;
using UnityEngine.Audio;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    /// <summary>SoundManager and BGMPlayer in the <c>game</c> scene.</summary>
    public class SoundTests : SceneTest
    {
        /// <summary>The SEs the game itself asks for; every other SE clip is an animal cry.</summary>
        private static readonly string[] GAME_SE = { "set_item", "throw", "drop_down_money", "add_money", "complete_goal", "new_chara", "speed_up" };

        private static AudioSource[] Sources => SoundManager.Intc.GetComponents<AudioSource>();
        /// <summary>
        /// Source 0 plays BGM, and every later source plays SEs.
        /// </summary>
        private static AudioSource Bgm => Sources[0];
        private static IEnumerable<AudioSource> Se => Sources.Skip(1);
        private static string Snapshot => Resources.Load<AudioMixer>("Sounds/Mixer/SoundMixer").StandInSnapshot?.name;
        private static bool Playing(string name) => Se.Any(s => s.isPlaying && s.clip.name == name);
        private static int PlayingCount(params string[] names) => Se.Count(s => s.isPlaying && names.Contains(s.clip.name));

        [Fact]
        public void DefaultBgmPlaysFromTheStartAndIsNotRestarted()
        {
            Start("game");
            Assert.True(Bgm.isPlaying);
            Assert.Equal(BGM.DEFAULT, Bgm.clip.name);
            Assert.Equal("all", Snapshot);

            // The 2 s clip, one second in: a restart would loop it again from the start.
            Commands.Tick(1);
            // With looping off, the clip stops at its end, and PlayBGM of the same track must not
            // restart it, so 1.1 s later it has finished.
            Bgm.loop = false;
            SoundManager.PlayBGM(BGM.DEFAULT);
            Commands.Tick(1.1f);
            Assert.False(Bgm.isPlaying);
        }

        [Fact]
        public void AnimalCriesPlayEvery10To60Seconds()
        {
            Start("game");
            int start = StandInLoop.FrameCount;
            var cries = new List<float>();
            var busy = new HashSet<AudioSource>();
            while (cries.Count < 2 && StandInLoop.FrameCount - start < 130 * 60)
            {
                Commands.Tick();
                foreach (var s in Se)
                {
                    // A cry is any playing SE outside GAME_SE. busy holds the sources already
                    // counted, so each cry is timed once, at its start.
                    bool cry = s.isPlaying && !GAME_SE.Contains(s.clip.name);
                    if (cry && busy.Add(s)) cries.Add((StandInLoop.FrameCount - start) * StandInLoop.FrameTime);
                    if (!cry) busy.Remove(s);
                }
            }
            Assert.Equal(2, cries.Count);
            // The first cry and the gap to the second must each fall within 10 to 60 s, with 0.05
            // s of slack for frame steps.
            Assert.InRange(cries[0], 10f - 0.05f, 60f + 0.05f);
            Assert.InRange(cries[1] - cries[0], 10f - 0.05f, 60f + 0.05f);
        }

        [Fact]
        public void QueuedSesStartOnePerFrameOnIdleSources()
        {
            Start("game");
            Commands.Tick(0.5f);
            SoundManager.PlaySE("throw");
            SoundManager.PlaySE("set_item");
            SoundManager.PlaySE("add_money");
            // Each tick starts one more queued SE, so after tick n, n of the three are playing.
            for (int started = 1; started <= 3; started++)
            {
                Commands.Tick();
                Assert.Equal(started, PlayingCount("throw", "set_item", "add_money"));
            }
            Assert.True(Playing("throw") && Playing("set_item") && Playing("add_money"));

            // The 0.5 s clips end and free their sources.
            Commands.Tick(0.6f);
            Assert.Equal(0, PlayingCount("throw", "set_item", "add_money"));
            // Sources that have finished a game SE do not keep that clip.
            Assert.DoesNotContain(Se, s => s.clip != null && GAME_SE.Contains(s.clip.name) && !s.isPlaying);

            // An unknown name starts nothing, even after two ticks.
            SoundManager.PlaySE("no_such_se");
            Commands.Tick();
            Commands.Tick();
            Assert.DoesNotContain(Se, s => s.isPlaying);
        }

        [Fact]
        public void BgmOffSwitchesTheSnapshotAndARestartHonoursIt()
        {
            Start("game");
            // Stopping BGM switches the snapshot to bgm_off, and the quit saves that state.
            BGMPlayer.Stop();
            Assert.Equal("bgm_off", Snapshot);
            Commands.Quit();

            Start("game");
            Assert.False(SoundManager.IsEnableBGM);
            Assert.Equal("bgm_off", Snapshot);
            Commands.Tick();
            Assert.False(Bgm.isPlaying);
            // PlayBGM while BGM is off plays nothing, but it records the track that BGMActve(true)
            // later starts.
            SoundManager.PlayBGM(BGM.DEFAULT);
            Commands.Tick();
            Assert.False(Bgm.isPlaying);

            // Turning BGM on plays the track that was asked for while it was off.
            SoundManager.BGMActve(true);
            Assert.Equal("all", Snapshot);
            Assert.True(Bgm.isPlaying);
            Assert.Equal(BGM.DEFAULT, Bgm.clip.name);
        }

        [Fact]
        public void SeOffDropsTheQueueStopsTheSesAndARestartHonoursIt()
        {
            Start("game");
            Commands.Tick(0.5f);
            SoundManager.PlaySE("throw");
            Commands.Tick();
            SoundManager.PlaySE("set_item");
            SoundManager.PlaySE("add_money");
            // Turning SE off before the next tick drops the two queued SEs and stops the one
            // playing.
            SoundManager.SEActive(false);
            Commands.Tick();
            Assert.DoesNotContain(Se, s => s.isPlaying);
            Commands.Quit();

            Start("game");
            Assert.False(SoundManager.IsEnableSE);
            SoundManager.PlaySE("throw");
            Commands.Tick();
            Assert.False(Playing("throw"));
        }

        [Fact]
        public void BgmPlayerStopEndsTheAnimalLoop()
        {
            Start("game");
            BGMPlayer.Stop();
            Assert.Equal("bgm_off", Snapshot);
            // No cry starts on any frame after BGMPlayer.Stop.
            for (int i = 0; i < 61 * 60; i++)
            {
                Commands.Tick();
                Assert.DoesNotContain(Se, s => s.isPlaying && !GAME_SE.Contains(s.clip.name));
            }
        }

        [Fact]
        public void AudioClipsFindsClipsByNameAndUnknownNamesGiveNull()
        {
            Start("numbers");
            // GetSouce looks up a clip in the Sounds/SE folder by name and gives null for an
            // unknown name.
            var se = new AudioClips("Sounds/SE");
            Assert.All(GAME_SE, n => Assert.Equal(n, se.GetSouce(n).name));
            Assert.Null(se.GetSouce("no_such_se"));
        }

        [Fact]
        public void SwitchesDefaultToOn()
        {
            Start("numbers");
            Assert.True(SoundManager.IsEnableBGM);
            Assert.True(SoundManager.IsEnableSE);
            Assert.Equal("all", Snapshot);
        }
    }
}
