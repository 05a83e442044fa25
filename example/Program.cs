// The engine's part for the main scene: builds it and runs its frames at 60 a second until
// Application.Quit or the end of standard input. Each input line is typed into the chat box and
// submitted with Enter; what the chat log gains is printed, as there is no renderer.
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

var scene = new MainScene();
var lines = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = System.Console.ReadLine()) != null) lines.Add(line);
    lines.CompleteAdding();
}) { IsBackground = true }.Start();

int shown = 0;
while (true)
{
    Time.deltaTime = 1f / 60;
    Engine.Frame();
    if (Application.exitCode != null) return Application.exitCode.Value;
    while (lines.TryTake(out string line))
    {
        scene.chatbox.text = line;
        scene.chatbox.onSubmit.Invoke(scene.chatbox.text);
    }
    System.Console.Write(scene.chatlog.text.Substring(shown));
    shown = scene.chatlog.text.Length;
    if (lines.IsCompleted) return 0;
    Thread.Sleep(1000 / 60);
}
