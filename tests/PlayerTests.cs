/*
 * Runs the built player as a separate dotnet process on sample designs and checks its exit code,
 * its error output and the drawing JSON it writes. Run passes -design, -output and -pixels, waits
 * for exit and deserializes the output file, and each test then inspects the pages and their line
 * segments.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
using ZALBEREX;

public class PlayerTests
{
    // Runs the built player as a user does; the drawing it writes, or null.
    static JsonData Run(string design, string pixels, out int exitCode, out string errors)
    {
        // A fresh GUID name keeps runs from reading each other's output and lets a missing file
        // show that nothing was written.
        string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "-design", design, "-output", output, "-pixels", pixels })
        {
            start.ArgumentList.Add(arg);
        }
        using (Process player = Process.Start(start))
        {
            // Standard output is drained in the background while standard error is read to the
            // end, so a full unread pipe cannot stall the player.
            player.StandardOutput.ReadToEndAsync();
            errors = player.StandardError.ReadToEnd();
            player.WaitForExit();
            exitCode = player.ExitCode;
        }
        return File.Exists(output) ? JsonConvert.DeserializeObject<JsonData>(File.ReadAllText(output)) : null;
    }

    [Fact]
    public void ThePlayerDrawsOnePagePerCabinetAndQuits()
    {
        JsonData drawing = Run("data/design.json", "0.05", out int exitCode, out string errors);

        Assert.Equal(0, exitCode);
        Assert.Equal("", errors);
        // Pages must be numbered 0 and 1 in order.
        Assert.Equal(new[] { 0, 1 }, drawing.Pages.Select(page => page.page));
        foreach (Pages page in drawing.Pages)
        {
            Assert.NotEmpty(page.Data.Points);
            // TotalPoints must match the segment count, and every endpoint must be an (x, y) pair
            // within ±590 by ±420.
            Assert.Equal(page.Data.Points.Count, page.Data.TotalPoints);
            Assert.All(page.Data.Points.SelectMany(line => new[] { line.start, line.end }), point =>
            {
                Assert.Equal(2, point.Length);
                Assert.InRange(point[0], -590, 590);
                Assert.InRange(point[1], -420, 420);
            });
        }
    }

    [Fact]
    public void AnEdgeBehindAnotherPlankAddsNoSegment()
    {
        // Only the front plank's outline is drawn: the plank behind it lies inside that outline.
        Data page = Run("data/sight.json", "0.01", out _, out _).Pages.Single().Data;
        float[][] points = page.Points.SelectMany(line => new[] { line.start, line.end }).ToArray();
        // The bounding box of all endpoints stands for the front plank's outline.
        float left = points.Min(p => p[0]), right = points.Max(p => p[0]);
        float bottom = points.Min(p => p[1]), top = points.Max(p => p[1]);

        Assert.True(page.Points.Count >= 4);
        // Each endpoint must lie within 3 units of a box edge; one farther inside would be an edge
        // of the hidden plank.
        Assert.All(points, p => Assert.True(Math.Min(Math.Min(p[0] - left, right - p[0]), Math.Min(p[1] - bottom, top - p[1])) < 3,
                                            $"({p[0]}, {p[1]}) lies inside the front plank's outline"));
    }

    [Fact]
    public void WithoutAPositiveSpacingThePlayerLogsAndQuits()
    {
        // A spacing of 0 leaves no drawing file, yet the player still exits with code 0 and names
        // -pixels in its error output.
        Assert.Null(Run("data/design.json", "0", out int exitCode, out string errors));
        Assert.Equal(0, exitCode);
        Assert.Contains("-pixels", errors);
    }
}
