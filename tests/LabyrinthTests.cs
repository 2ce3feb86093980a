using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Each test builds the scene as the example does and runs the jobs through its actions
public class LabyrinthTests
{
    readonly LabyrinthHost host = LabyrinthHost.BuildScene();

    Transform[] Tiles() => host.labyrinth.transform.Cast<Transform>().ToArray();

    [Fact]
    public void GenerateLaysOneNamedTilePerCellAndCentresTheCamera()
    {
        host.Run("generate 25 25 4 3 5 15");

        Transform[] tiles = Tiles();
        Assert.Equal(625, tiles.Length);
        foreach (Transform tile in tiles)
        {
            Assert.Matches("^(Wall|Floor)-" + tile.position.x + "/" + tile.position.y + "$", tile.gameObject.name);
        }
        string[] cells = Enumerable.Range(0, 625).Select(i => i % 25 + "/" + i / 25).ToArray();
        Assert.Equal(cells.Order(), tiles.Select(tile => tile.gameObject.name.Split('-')[1]).Order());
        Assert.Contains(tiles, tile => tile.gameObject.name.StartsWith("Floor-"));
        AssertCameraCentredOn25By25();

        // A single start point has no other path to meet, so its four branches grow one segment
        // of at most 9 cells each
        host.Run("generate 25 25 1 0 5 15");
        Assert.Equal(625, Tiles().Length);
        Assert.InRange(Tiles().Count(tile => tile.gameObject.name.StartsWith("Floor-")), 1, 37);

        // On 3 by 3, segments are 2 long, so a corner start reaches only corners and never meets a
        // start in the centre; about half of these runs never end without the pass limit
        for (int i = 0; i < 20; i++)
        {
            host.Run("generate 3 3 2 0 1 1");
            Assert.Equal(9, Tiles().Length);
        }
    }

    static void AssertCameraCentredOn25By25()
    {
        Vector3 position = Camera.main.transform.position;
        Assert.Equal((12f, 12f, -10f), (position.x, position.y, position.z));
        Assert.Equal(25 / 1.75f, Camera.main.orthographicSize);
    }

    [Fact]
    public void GenerateAgainLeavesOnlyTheNewTiles()
    {
        host.Run("generate 25 25 4 3 5 15");
        host.Run("generate 12 10 3 2 3 4");

        Transform[] tiles = Tiles();
        Assert.Equal(120, tiles.Length);
        Assert.All(tiles, tile => Assert.True(tile.position.x < 12 && tile.position.y < 10));
    }

    [Fact]
    public void FieldThatDoesNotParseChangesNothing()
    {
        host.Run("generate 25 25 4 3 5 15");
        Transform[] before = Tiles();

        host.Run("generate 30 30 4 3 5");
        host.Run("generate 30 x 4 3 5 15");

        Assert.Equal(before, Tiles());
        AssertCameraCentredOn25By25();
    }

    [Fact]
    public void DragPansAndWheelZoomsWithinBounds()
    {
        // At size 5 the view is 10 units over 1080 pixels, so the ground follows the cursor
        host.Run("drag 100 200 316 308");
        AssertCameraAt(-2, -1);

        host.Run("scroll 3");
        Assert.Equal(8f, Camera.main.orthographicSize);
        host.Run("scroll -50");
        Assert.Equal(1f, Camera.main.orthographicSize);
        host.Run("scroll 5000");
        Assert.Equal(1000f, Camera.main.orthographicSize);

        // Zoomed out to 1000, a drag of the same length pans 200 times as far
        host.Run("drag 316 308 100 200");
        AssertCameraAt(398, 199);
    }

    static void AssertCameraAt(float x, float y)
    {
        Vector3 position = Camera.main.transform.position;
        Assert.Equal(x, position.x, 2);
        Assert.Equal(y, position.y, 2);
    }

    [Fact]
    public void ScreenshotMatchesTheMainCameraAndSavesAPng()
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(root, "Screenshots"));
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(root, "work")).FullName);
        host.Run("scroll 7");

        string name = host.Run("screenshot");

        Assert.Equal(host.mainCamera.orthographicSize, host.screenshotCamera.orthographicSize);
        Assert.Matches(@"^DungeonLayout \d\d-\d\d-\d{4} \d\d-\d\d-\d\d\.png$", name);
        Assert.True(File.Exists(Path.Combine(root, "Screenshots", name)));
    }

    [Fact]
    public void EscapeQuits()
    {
        host.Run("escape");

        Assert.True(host.quit);
    }

    [Fact]
    public void WithoutPathsNoRoomIsPlacedAndAllIsWall()
    {
        host.labyrinth.pathsCount.minValue = 0;

        host.Run("generate 20 20 0 3 5 15");

        Transform[] tiles = Tiles();
        Assert.Equal(400, tiles.Length);
        Assert.All(tiles, tile => Assert.StartsWith("Wall-", tile.gameObject.name));
    }

    [Fact]
    public void RoomsLargerThanTheGridStillGiveALabyrinth()
    {
        host.Run("generate 10 10 2 3 20 30");

        Transform[] tiles = Tiles();
        Assert.Equal(100, tiles.Length);
        Assert.Contains(tiles, tile => tile.gameObject.name.StartsWith("Floor-"));
        Assert.Contains(tiles, tile => tile.gameObject.name.StartsWith("Wall-"));
    }

    [Fact]
    public void EachStartPointMarksItsCellWithItsOwnIndex()
    {
        BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
        FieldInfo layout = typeof(LabyrinthScript).GetField("labyrinthLayout", hidden);
        layout.SetValue(host.labyrinth, new int[25, 25]);

        typeof(LabyrinthScript).GetMethod("GenerateStartPoints", hidden).Invoke(host.labyrinth, new object[] { 4 });

        // A later start point may stand on an earlier one, but the last is always marked 4
        Assert.Equal(4, ((int[,])layout.GetValue(host.labyrinth)).Cast<int>().Max());
    }
}
