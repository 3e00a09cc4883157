/*
 * Walks the folder tree named by the first argument, reads width and height from each .blp file's
 * header, and sorts the files by whether both values are powers of two. Results print as three
 * counts, then the invalid list, then the valid list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace blp_res_checker
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Please drag and drop the folder onto the exe file.");
                Console.ReadLine();
                return;
            }

            string[] blpFiles = Directory.GetFiles(args[0], "*.blp", SearchOption.AllDirectories);
            List<string> validFiles = new List<string>();
            List<string> invalidFiles = new List<string>();

            foreach (string blpFile in blpFiles)
            {
                using (FileStream fs = File.OpenRead(blpFile))
                {
                    byte[] header = new byte[4];
                    fs.Read(header, 0, header.Length);
                    // Files without the "BLP1" tag are skipped but still counted in the total, so
                    // valid plus invalid can be less than the total.
                    if (Encoding.Default.GetString(header) != "BLP1") continue;

                    // Skipping 8 bytes past the tag puts the next read at offset 12, where width
                    // and height sit as consecutive unsigned 32-bit values in the machine's byte
                    // order.
                    fs.Seek(8, SeekOrigin.Current);
                    header = new byte[8];
                    fs.Read(header, 0, header.Length);

                    uint width = BitConverter.ToUInt32(header, 0);
                    uint height = BitConverter.ToUInt32(header, 4);

                    if (!IsPowerOfTwo(width) || !IsPowerOfTwo(height))
                    {
                        invalidFiles.Add(string.Format("{0} is a broken file. Resolution: {1} x {2}", blpFile, width, height));
                    }
                    else
                    {
                        validFiles.Add(string.Format("{0} is a valid file. Resolution: {1} x {2}", blpFile, width, height));
                    }
                }
            }

            Console.WriteLine(string.Format("Total BLP files checked: {0}", blpFiles.Length));
            Console.WriteLine(string.Format("Valid BLP files: {0}", validFiles.Count));
            Console.WriteLine(string.Format("Invalid BLP files: {0}", invalidFiles.Count));

            Console.WriteLine("\nInvalid Files:");
            foreach (string invalidFile in invalidFiles)
            {
                Console.WriteLine(invalidFile);
            }

            Console.WriteLine("\nValid Files:");
            foreach (string validFile in validFiles)
            {
                Console.WriteLine(validFile);
            }

            Console.ReadLine();
        }

        static private bool IsPowerOfTwo(uint x)
        {
            // Subtracting one flips the lowest set bit and the bits below it, so the AND is zero
            // only for a single set bit: 256 & 255 = 0, but 300 & 299 = 296. Zero is excluded
            // explicitly because 0 & (0 - 1) is also zero.
            return (x != 0) && ((x & (x - 1)) == 0);
        }
    }
}
