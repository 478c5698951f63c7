/*
 * Holds a patch's game, decimal version and file path.
 */
namespace GarreNix.App.PatchGUI
{
    public class Patch
    {
        public string Game { get; set; } = "";
        public decimal Version { get; set; }
        public string Path { get; set; } = "";
    }
}
