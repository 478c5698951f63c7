/*
 * Checks the XDelta3 helper on its own. A patch created from one file to another must rebuild the
 * target, even when the patch and output folders do not exist yet. Missing inputs throw
 * FileNotFoundException, while an invalid patch is reported by a nonzero return code. ThrowIfError
 * passes on 0 and throws XDelta3Exception carrying the code, with a French message for a known
 * code and a generic one otherwise. Each instance works in its own temporary folder, removed in
 * Dispose.
 */
using System.IO;
using Xunit;

namespace GarreNix.App.PatchGUI.Tests
{
    public class XDelta3Tests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "XDelta3.Tests." + Guid.NewGuid().ToString("N"));

        public XDelta3Tests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CreatePatch_ThenApplyPatch_GivesTarget()
        {
            var source = new byte[200000];
            new Random(3).NextBytes(source);
            byte[] target = (byte[])source.Clone();
            // Reverses 5000 bytes from offset 1000, so the target keeps the source length but
            // differs in one block.
            Array.Reverse(target, 1000, 5000);
            File.WriteAllBytes(Path.Combine(dir, "source.bin"), source);
            File.WriteAllBytes(Path.Combine(dir, "target.bin"), target);
            // Neither sub nor out exists; CreatePatch and ApplyPatch are expected to create them.
            string patch = Path.Combine(dir, "sub", "patch.xdelta");
            string output = Path.Combine(dir, "out", "target.bin");

            Assert.Equal(0, XDelta3.CreatePatch(Path.Combine(dir, "source.bin"), Path.Combine(dir, "target.bin"), patch));
            Assert.Equal(0, XDelta3.ApplyPatch(Path.Combine(dir, "source.bin"), patch, output));

            Assert.Equal(target, File.ReadAllBytes(output));
        }

        [Fact]
        public void Errors_AreThrownOrReturned()
        {
            string missing = Path.Combine(dir, "missing.bin");
            string patch = Path.Combine(dir, "patch.xdelta");
            File.WriteAllText(patch, "not a patch");

            Assert.Throws<FileNotFoundException>(() => XDelta3.ApplyPatch(missing, patch, Path.Combine(dir, "out.bin")));
            Assert.Throws<FileNotFoundException>(() => XDelta3.CreatePatch(patch, missing, Path.Combine(dir, "p.xdelta")));
            // A text file as both source and patch is not a valid patch, so a nonzero code is
            // expected instead of an exception.
            Assert.NotEqual(0, XDelta3.ApplyPatch(patch, patch, Path.Combine(dir, "out.bin")));

            0.ThrowIfError();
            var error = Assert.Throws<XDelta3.XDelta3Exception>(() => (-17712).ThrowIfError());
            Assert.Equal(-17712, error.ErrorCode);
            Assert.Equal("Entrée invalide (XD3_INVALID_INPUT) - Le fichier source ne correspond pas au fichier attendu", error.Message);
            // A code with no known meaning still throws, with its number in the message.
            Assert.Equal("Erreur xdelta3 inconnue: 5", Assert.Throws<XDelta3.XDelta3Exception>(() => 5.ThrowIfError()).Message);
        }
    }
}
