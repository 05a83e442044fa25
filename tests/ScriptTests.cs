/*
 * Tests game scripts by resetting the scene, building game objects, stepping frames and checking
 * the results. The scene-based tests call Engine.LoadScene first so no objects carry over, since
 * engine state is shared between tests. Frames and Tap are the shared ways to advance time, and
 * Tap spends two frames per key press.
 */
using UnityEngine;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    internal static void Frames(int count)
    {
        // A count of zero or less runs no frame.
        for (int i = 0; i < count; ++i) Engine.Frame();
    }

    /// <summary>
    /// Presses the key for a frame and lets it go in the next.
    /// </summary>
    internal static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        // The release gets its own frame, so the press and the release never fall in the same
        // frame.
        Input.SetKey(key, false);
        Engine.Frame();
    }

    [Fact]
    public void DebugConsoleKeeps101MessagesAndSlidesOpenAndShutOnEscape()
    {
        Engine.LoadScene();
        // A fixed frame time makes the console's sliding progress the same on every run.
        Time.deltaTime = 1f / 60;
        new GameObject("DebugConsole").AddComponent<DebugConsole>();
        // This logs 101 numbered messages, 0 through 100, and the next line adds one with no
        // message text, for 102 in all.
        for (int i = 0; i <= 100; ++i) Log.Message("context", "scope", "message " + i);
        Log.Message("context", "scope");

        Tap(KeyCode.Escape);
        // One frame after the tap, the panel is still sliding, so its height lies strictly between
        // 0 and 200.
        Engine.Frame();
        Assert.InRange(GUILayout.area.Value.height, 1, 199);
        Tap(KeyCode.Escape);
        Frames(3);
        // Three more frames finish the slide: the panel is 200 high and sits against the bottom of
        // the screen.
        Assert.Equal(200, GUILayout.area.Value.height, 0.1);
        Assert.Equal(Screen.height - 200, GUILayout.area.Value.y, 0.1);
        string[] lines = GUILayout.label.Split('\n');
        Assert.Equal(102, lines.Length);
        Assert.Equal("[context] scope, message 1", lines[0]);
        Assert.Equal("[context] scope", lines[100]);

        Tap(KeyCode.Escape);
        Frames(3);
        // Once the console has slid shut, no GUI area is drawn.
        Assert.Null(GUILayout.area);
    }

    [Fact]
    public void ColorsReadTheLowByteAsRed()
    {
        Color red = HelpersToClassify.IntToColor(0x0000FF);
        // 0x0000FF reads as full red, so the lowest byte is the red channel.
        Assert.Equal((1f, 0f, 0f), (red.r, red.g, red.b));
        Assert.Equal(0x12AB34, HelpersToClassify.ColorToInt(HelpersToClassify.IntToColor(0x12AB34)));
    }

    [Fact]
    public void BillboardFacesTheCameraAboutTheVerticalAxisOnly()
    {
        Engine.LoadScene();
        // The camera is 3 units along x from the player and 9 above, so only the x direction
        // should count.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(5, 9, 2);
        var avatar = new GameObject("Player");
        avatar.transform.position = new Vector3(2, 0, 2);
        var billboard = new GameObject("Billboard");
        billboard.transform.parent = avatar.transform;
        billboard.AddComponent<Billboard>();

        Engine.Frame();
        Vector3 forward = billboard.transform.rotation * new Vector3(0, 0, 1);
        Assert.Equal(1, forward.x, 0.001);
        Assert.Equal(0, forward.y, 0.001);
    }

    [Fact]
    public void MocapCamerasFollowThePlayerAtAnOffset()
    {
        Engine.LoadScene();
        var player = new GameObject("Player");
        player.transform.position = new Vector3(1, 2, 3);
        var idle = new GameObject("Idle Camera").AddComponent<idle_mocap_follow_player>();
        idle.Player = player;
        var moving = new GameObject("Movement Camera").AddComponent<movement_mocap_follow_player>();
        moving.Player = player;
        moving.cameraDistance = 2;

        Engine.Frame();
        Vector3 idleAt = idle.transform.position, movingAt = moving.transform.position;
        // For the player at (1, 2, 3), the idle camera sits 5 along x and 8 up, and the movement
        // camera 2 along x and 8 up.
        Assert.Equal((6f, 10f, 3f), (idleAt.x, idleAt.y, idleAt.z));
        Assert.Equal((3f, 10f, 3f), (movingAt.x, movingAt.y, movingAt.z));
    }

    [Fact]
    public void ClientNetworkTransformIsNotServerAuthoritative()
    {
        Engine.LoadScene();
        Assert.False(new GameObject("Player").AddComponent<ClientNetworkTransform>().IsServerAuthoritative());
    }

    [Fact]
    public void NetworkConfigReadsBothServersFromNetConf()
    {
        var config = NetworkConfig.GetNetworkConfig();
        string title, ip;
        int port;

        Assert.Equal(2, config.GetServerCount());
        Assert.True(config.GetServerInfo("main", out title, out ip, out port));
        Assert.Equal(("Main", "127.0.0.1", 65001), (title, ip, port));
        Assert.True(config.GetServerInfo("backup", out title, out ip, out port));
        Assert.Equal(("Backup", "127.0.0.1", 65002), (title, ip, port));
        Assert.False(config.GetServerInfo("other", out title, out ip, out port));
        // A failed lookup still sets its out values, to empty strings and port 0.
        Assert.Equal(("", "", 0), (title, ip, port));
        // The default port equals the main server's port.
        Assert.Equal(65001, NetworkConfig.GetDefaultPort());
    }
}
