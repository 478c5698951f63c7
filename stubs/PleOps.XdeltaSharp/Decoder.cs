// Stand-in for the PleOps.XdeltaSharp decoder, with the members that PatchGUI calls only.
// The decoding is handed on to Debian's xdelta3 program (package xdelta3): the patch is fed
// to its standard input, the patched image read from its standard output.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace PleOps.XdeltaSharp.Decoder
{
    public class Decoder : IDisposable
    {
        private readonly Stream source;
        private readonly Stream patch;
        private readonly Stream target;

        public Decoder(Stream source, Stream patch, Stream target)
        {
            this.source = source;
            this.patch = patch;
            this.target = target;
        }

        /// <summary>
        /// Fraction of the patch read so far, from 0 to 1.
        /// </summary>
        public event Action<double>? ProgressChanged;

        public void Run()
        {
            // xdelta3 reads the source by its path: PatchGUI hands a FileStream.
            string sourcePath = ((FileStream)source).Name;

            var startInfo = new ProcessStartInfo("xdelta3")
            {
                Arguments = $"-d -c -s \"{sourcePath}\"",
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(startInfo))
            {
                Task<string> errors = process.StandardError.ReadToEndAsync();
                Task feed = Task.Run(() =>
                {
                    try
                    {
                        byte[] buffer = new byte[81920];
                        long read = 0;
                        int count;
                        while ((count = patch.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            process.StandardInput.BaseStream.Write(buffer, 0, count);
                            read += count;
                            ProgressChanged?.Invoke((double)read / patch.Length);
                        }
                    }
                    finally
                    {
                        process.StandardInput.Close();
                    }
                });
                process.StandardOutput.BaseStream.CopyTo(target);
                process.WaitForExit();
                target.Flush();

                if (process.ExitCode != 0)
                {
                    string message = errors.Result.Trim();
                    throw new InvalidDataException(message.Contains("checksum mismatch") ? "Invalid checksum" : message);
                }
                feed.Wait();
            }
        }

        public void Dispose()
        {
        }
    }
}
