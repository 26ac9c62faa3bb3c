/*
 * Tests that GameState writes a run to SavedGame.39d inside a DataFolder, reads it back, and
 * rotates timed backups. The first test saves, clears the fields and loads, then checks that they
 * return once the load has run for some engine seconds. It then backdates a backup to force a
 * rotation. The second asks for a backup that is absent and checks that play stays unpaused and
 * saving still works.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameStateTests
{
    [Fact]
    public void ASavedRunIsReadBackWithItsFieldsAndBackupsRotate()
    {
        using (DataFolder data = new DataFolder())
        {
            string save = data.File("SavedGame.39d");
            string backup10 = data.File("SavedGame_Backup_10.39d");
            string backup20 = data.File("SavedGame_Backup_20.39d");
            Play.Boot("Ship");
            GameState state = GameState.Instance;
            Assert.Equal(GameRegion.Ship, state.Region);

            // No save while the region is None.
            File.Delete(save);
            // With the region None, a save call writes nothing, so the file is deleted first: any
            // file seen afterwards could only have come from this call.
            state.Region = GameRegion.None;
            state.SaveToPersistence();
            Assert.False(File.Exists(save));

            state.Region = GameRegion.Ship;
            state.RandomSeed = 100;
            state.SecondsElapsed = 5.7f;
            state.Coal = 7;
            state.Ink.Add(new Vector2(1f, 2f));
            // No explicit save follows, yet the file read below already holds Elapsed, so setting
            // the action key writes the save.
            state.SetActionDataKey("door");
            // Elapsed keeps only the whole 5 of the 5.7 seconds, put through this expression; the
            // load below gives back 5f.
            Assert.Equal((5 * 1012) ^ 17, state.Elapsed);
            Assert.Contains("\"Elapsed\": " + ((5 * 1012) ^ 17), File.ReadAllText(save));

            state.Coal = 1;
            state.Ink.Clear();
            state.ActionData.Clear();
            state.SecondsElapsed = 0f;
            state.LoadFromPersistence();
            // SecondsElapsed is back at once, while the scene and the other fields are checked
            // only after three engine seconds of loading.
            Assert.True(state.IsLoading);
            Assert.Equal(5f, state.SecondsElapsed);
            Engine.Seconds(3f);

            Assert.False(state.IsLoading);
            Assert.Equal("Ship", SceneManager.GetActiveScene().name);
            Assert.Equal(7, state.Coal);
            Assert.Equal(new Vector2(1f, 2f), state.Ink[0]);
            Assert.True(state.IsActionDataTrue("door"));
            // That one load counts as one session.
            Assert.Equal(1, state.Sessions);

            // A second save made a backup of the first; a backup older than the interval moves
            // up a name and the current save takes its place.
            state.SaveToPersistence();
            Assert.True(File.Exists(backup10));
            Assert.False(File.Exists(backup20));
            string older = File.ReadAllText(backup10);
            File.SetLastWriteTimeUtc(backup10, DateTime.UtcNow.AddMinutes(-11));
            string current = File.ReadAllText(save);
            state.Coal = 2;
            state.SaveToPersistence();
            Assert.Equal(older, File.ReadAllText(backup20));
            Assert.Equal(current, File.ReadAllText(backup10));
            Assert.Contains("\"Coal\": 2", File.ReadAllText(save));
        }
    }

    /// <summary>
    /// Loading a backup that was never written fails at once and leaves the game running: not
    /// paused, not loading, and the next save is written.
    /// </summary>
    [Fact]
    public void AMissingBackupFailsToLoadAndTheGameGoesOnSaving()
    {
        using (DataFolder data = new DataFolder())
        {
            string save = data.File("SavedGame.39d");
            Play.Boot("Ship");
            GameState state = GameState.Instance;

            Assert.Throws<FileNotFoundException>(() => state.LoadFromPersistence("_Backup_60"));
            Assert.False(state.IsLoading);
            Assert.False(GameTime.Instance.IsPaused);
            state.Coal = 5;
            state.SaveToPersistence();
            Assert.Contains("\"Coal\": 5", File.ReadAllText(save));
        }
    }
}
