/*
 * Runs a console program's non-public static Main through reflection and captures its standard
 * output. One test builds two images and a list file in a fresh temp directory and checks output
 * sizes, colors and echoed lines; the other checks the missing-list message and a silent run with
 * no arguments.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Xunit;

public class ProgramTests
{
    static string Run(params string[] args)
    {
        var main = Assembly.Load("ConsoleApplication4").GetType("ConsoleApplication4.Program")
            .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        var output = new StringWriter();
        var console = Console.Out;
        // Output is restored in finally so that a throwing Main leaves later writes out of this
        // StringWriter.
        Console.SetOut(output);
        try { main.Invoke(null, new object[] { args }); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void ConvertsEachListedImageToAPngAtAThirdOfItsSizeOnWhite()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        var png = Path.Combine(dir, "a.png");
        var bmp = Path.Combine(dir, "b.bmp");
        var aOut = Path.Combine(dir, "a_out.png");
        var bOut = Path.Combine(dir, "b_out.png");
        using (var image = new Bitmap(30, 15))
        {
            using (var graphics = Graphics.FromImage(image))
                graphics.FillRectangle(Brushes.Red, 0, 0, 15, 15);
            image.Save(png, ImageFormat.Png);
        }
        using (var image = new Bitmap(60, 90))
            image.Save(bmp, ImageFormat.Bmp);
        var list = Path.Combine(dir, "list.txt");
        File.WriteAllLines(list, new[] { png + " " + aOut, "", bmp + "\t" + bOut + "\tsecond" });

        var output = Run("-l", list);

        using (var a = new Bitmap(aOut))
        using (var b = new Bitmap(bOut))
        {
            // Sizes are divided by three: 30x15 becomes 10x5, and 60x90 becomes 20x30.
            Assert.Equal(new Size(10, 5), a.Size);
            Assert.Equal(new Size(20, 30), b.Size);
            Assert.Equal(Color.Red.ToArgb(), a.GetPixel(1, 2).ToArgb());
            // Pixel x=8 maps to about source x=24, which is outside the red fill and so
            // transparent, and it must come out white.
            Assert.Equal(Color.White.ToArgb(), a.GetPixel(8, 2).ToArgb());
        }
        // Each echoed line is the source, two spaces, the target, two spaces, then any third field
        // from the list line.
        Assert.Contains(png + "  " + aOut + "  " + Environment.NewLine, output);
        Assert.Contains(bmp + "  " + bOut + "  second", output);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void MissingListReportsItAndNoArgumentsDoNothing()
    {
        Assert.Equal("未找到输入文件！" + Environment.NewLine, Run("-l", "/nonexistent/list.txt"));
        Assert.Equal("", Run());
    }
}
