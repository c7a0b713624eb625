/*
 * Converts each image listed in a text file to a PNG at one third of its size, drawn over white.
 * Main reads the list path from the value after "-l", then reads the file line by line. Each line
 * holds an input path and an output path separated by spaces or tabs, and is passed to
 * WindowsImage2Png. Width and height stay 0, so the one-third default size always applies.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace ConsoleApplication4
{
    class Program
    {
        static void Main(string[] args)
        {

            int i = 0;
            string file = "";
            float width = 0;
            float height = 0;
            for (i = 0; i < args.Length; i++)
            {
                if (args[i] == "-l")
                {

                    file = args[i + 1];
                    // Skips the flag's value so it is not read as an argument; a later "-l"
                    // replaces an earlier one.
                    i++;
                }
            }
            if (file != "")
            {
                if (!File.Exists(file))
                {
                    Console.WriteLine("未找到输入文件！");
                    return;
                }
            }
            else
            {
                // With no "-l", the program exits without any message.
                return;
            }
            StreamReader sr = new StreamReader(file);
            Program pg = new Program();
            string line;
            string inf = "";
            string outf = "";
            while ((line = sr.ReadLine()) != null)
            {
                // Runs of separators count as one, so a blank or whitespace-only line gives no
                // fields and is skipped.
                string[] cut = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (cut.Length == 0)
                {
                    continue;
                }
                inf = cut[0];
                outf = cut[1];

                pg.WindowsImage2Png(inf, outf, width, height);
                // The third field is only printed, and may be left out.
                Console.WriteLine(inf + "  " + cut[1] + "  " + (cut.Length > 2 ? cut[2] : ""));
            }
            sr.Close();
        }

        /// <summary>
        /// Always returns true when it finishes; load or save failures surface as exceptions
        /// instead.
        /// </summary>
        private Boolean WindowsImage2Png(string inf, string outf, float width, float height)
        {
            Image vectorImage = Image.FromFile(inf, true);
            if (width == 0 || height == 0)
            {
                // Integer division runs before the float conversion, so a 1000x500 image gives
                // 333x166; a side under 3 gives 1, as the Bitmap constructor rejects 0.
                width = Math.Max(vectorImage.Width / 3, 1);
                height = Math.Max(vectorImage.Height / 3, 1);
            }
            Console.WriteLine("image dimension:" + vectorImage.Width + " " + vectorImage.Height+" outf="+outf);

            Bitmap bitmap = new Bitmap(vectorImage, (int)width, (int)height);

            Graphics graphics = Graphics.FromImage(bitmap);
            // Clearing first makes transparent parts of the source come out white in the PNG.
            graphics.Clear(Color.White);
            graphics.DrawImage(vectorImage, 0, 0, width, height);
            bitmap.Save(outf, ImageFormat.Png);
            graphics.Dispose();
            bitmap.Dispose();
            vectorImage.Dispose();

            return true;
        }
    }
}
