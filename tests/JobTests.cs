using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives the example's scenes frame by frame, from a fresh start: the view, the input and
/// the scene are static, and the data folder is a new temporary "Fractal visualiser".
/// </summary>
public class JobTests
{
    public JobTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Fractal visualiser");
        MoveCamera.zoom = MoveCamera.minZoom;
        MoveCamera.x = MoveCamera.y = 0;
        MoveCamera.maxIter = 300;
        Input.held.Clear();
        Input.heldLastFrame.Clear();
        Input.mousePosition = new Vector3(0, 0, 0);
        Program.Start();
    }

    [Fact]
    public void PanMovesTheViewByTheKeyAndTheDrag()
    {
        MoveCamera move = Program.Get<MoveCamera>("Main Camera");
        Program.Frame("<Keyboard>/d");
        Assert.Equal(move.movementMultiplierK * 0.02f / MoveCamera.minZoom, MoveCamera.x, 5);
        Program.Frame("<Mouse>/rightButton mouse=100,100");
        Program.Frame("<Mouse>/rightButton mouse=110,100");
        Assert.Equal((move.movementMultiplierK - 10 * move.movementMultiplierM) * 0.02f / MoveCamera.minZoom, MoveCamera.x, 5);
    }
}
