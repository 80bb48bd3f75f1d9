/*
 * Plays the custom map editor through the menu on one prefs file. Two slots are filled, the map is
 * played in free run, and the filled slots must still show after quitting and after a fresh start
 * on that same file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class CustomMapTests
{
    [Fact]
    public void CustomMapIsEditedSavedAndPlayedInFreeRun()
    {
        string prefs = NewPrefs();
        Host host = Start(prefs);
        host.Do("click More..", "click Custom Maps");
        Assert.True(Shows("1: -") && Shows("Play"));
        Assert.True(Menu.AllCustomizations[0].Custom[0].root.position.y < -40);
        // Slot 6 goes from empty to Ramp, and slot 7 is clicked twice, from empty to Ramp to Box.
        host.Do("click 6: -", "click 7: -", "click 7: Ramp", "click Play", "wait 1");
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
        Vector3 origin = GameObject.Find("CustomMap").transform.position;
        // Slot 6 lands 12 units from the map origin in x and z, and slot 7 sits another 12 along
        // x.
        Assert.Equal(origin + new Vector3(12, 0, 12), GameObject.Find("Ramp(Clone)").transform.position);
        Assert.Equal(origin + new Vector3(24, 0, 12), GameObject.Find("Box(Clone)").transform.position);
        Assert.True(Vector3.Distance(GameObject.Find("SpawnPos").transform.position, Rider.transform.position) < 0.5f);
        Assert.True(Shows("Free Run Mode"));

        host.Do("press Escape", "click Quit", "click Yes", "wait 0.5", "click More..", "click Custom Maps");
        Assert.True(Shows("6: Ramp") && Shows("7: Box") && Shows("8: -"));
        host = Start(prefs);
        host.Do("click More..", "click Custom Maps");
        Assert.True(Shows("6: Ramp") && Shows("7: Box"));
        host.Do("click Back");
        Assert.True(Shows("Custom Maps"));
        Assert.Equal(0f, Menu.AllCustomizations[0].Custom[0].root.position.y, 3);
    }
}
