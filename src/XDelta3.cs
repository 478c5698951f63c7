using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Classe C# pour l'utilisation de xdelta3 via P/Invoke
/// </summary>
public static class XDelta3
{
    /// <summary>
    /// Appelle directement la fonction xd3_main_cmdline de xdelta3.dll
    /// </summary>
    [DllImport("xdelta3.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int xd3_main_cmdline(
        int argc, 
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] 
        string[] argv);

    /// <summary>
    /// Applique un patch delta à un fichier source pour créer un fichier cible.
    /// </summary>
    /// <param name="sourcePath">Chemin vers le fichier source original</param>
    /// <param name="patchPath">Chemin vers le fichier patch .vcdiff</param>
    /// <param name="outputPath">Chemin où enregistrer le fichier résultant</param>
    /// <returns>0 en cas de succès, sinon un code d'erreur (-17712=XD3_INVALID_INPUT, -17711=XD3_INVALID)</returns>
    public static int ApplyPatch(string sourcePath, string patchPath, string outputPath)
    {
        // Vérifier que les fichiers existent
        if (!File.Exists(sourcePath))
            throw new FileNotFoundException("Le fichier source n'a pas été trouvé.", sourcePath);
        
        // Missing inputs are reported by throwing, but failures inside xdelta3 come back only as a
        // return code. Callers need to handle both.
        if (!File.Exists(patchPath))
            throw new FileNotFoundException("Le fichier patch n'a pas été trouvé.", patchPath);
        
        // Créer le répertoire de sortie si nécessaire
        string? outputDir = Path.GetDirectoryName(outputPath);
        // This is skipped when the output path is a bare file name (empty directory) or a root
        // (null). The file is then written relative to the current directory or root.
        if (!string.IsNullOrEmpty(outputDir) && !Directory.Exists(outputDir))
            Directory.CreateDirectory(outputDir);
        
        // Préparer les arguments pour xdelta3
        // -d: decompress, -s: source file, positional: patch file, output file
        string[] args = new string[] { 
            "xdelta3",
            "-d", 
            "-s", sourcePath, 
            patchPath, 
            outputPath 
        };
        
        // Appeler directement la fonction
        return xd3_main_cmdline(args.Length, args);
    }
    
    /// <summary>
    /// Crée un patch delta entre un fichier source et un fichier cible.
    /// </summary>
    /// <param name="sourcePath">Chemin vers le fichier source original</param>
    /// <param name="targetPath">Chemin vers le fichier cible</param>
    /// <param name="patchPath">Chemin où enregistrer le fichier patch .vcdiff</param>
    /// <returns>0 en cas de succès, sinon un code d'erreur</returns>
    public static int CreatePatch(string sourcePath, string targetPath, string patchPath)
    {
        // Vérifier que les fichiers existent
        if (!File.Exists(sourcePath))
            throw new FileNotFoundException("Le fichier source n'a pas été trouvé.", sourcePath);
        
        if (!File.Exists(targetPath))
            throw new FileNotFoundException("Le fichier cible n'a pas été trouvé.", targetPath);
        
        // Créer le répertoire de sortie si nécessaire
        string? outputDir = Path.GetDirectoryName(patchPath);
        // Same rule as in ApplyPatch: a bare file name or root path creates no directory.
        if (!string.IsNullOrEmpty(outputDir) && !Directory.Exists(outputDir))
            Directory.CreateDirectory(outputDir);
        
        // Préparer les arguments pour xdelta3
        // -e: compress mode, -s: source file, source fichier, target fichier, patch fichier
        string[] args = new string[] { 
            "xdelta3",
            "-e", 
            "-s", sourcePath, 
            targetPath, 
            patchPath 
        };
        
        // Appeler directement la fonction
        return xd3_main_cmdline(args.Length, args);
    }

        /// <summary>
    /// Exception personnalisée pour les erreurs xdelta3
    /// </summary>
    public class XDelta3Exception : Exception
    {
        /// <summary>
        /// Keeps the raw native code so callers can branch on it without parsing the message.
        /// </summary>
        public int ErrorCode { get; }

        public XDelta3Exception(int errorCode, string message) 
            : base(message)
        {
            ErrorCode = errorCode;
        }
    }

    /// <summary>
    /// Convertit un code d'erreur xdelta3 en message lisible
    /// </summary>
    /// <param name="errorCode">Code d'erreur retourné par xdelta3</param>
    /// <returns>Description de l'erreur</returns>
    public static string GetErrorDescription(int errorCode)
    {
        // Only these codes get specific text. Any other code falls to the default message, which
        // still shows the raw number.
        switch (errorCode)
        {
            case 0:
                return "Succès";
            // This wording assumes the usual cause of the failure when applying a patch, a source
            // file that is not the expected one.
            case -17712: // XD3_INVALID_INPUT
                return "Entrée invalide (XD3_INVALID_INPUT) - Le fichier source ne correspond pas au fichier attendu";
            case -17711: // XD3_INVALID
                return "Erreur de validation de somme de contrôle";
            default:
                return $"Erreur xdelta3 inconnue: {errorCode}";
        }
    }

    /// <summary>
    /// Vérifie un code d'erreur et lance une exception si nécessaire.
    /// </summary>
    /// <param name="errorCode">Code d'erreur à vérifier</param>
    public static void ThrowIfError(this int errorCode)
    {
        // Only zero counts as success; any other value, positive or negative, throws. Because this
        // is an extension on int, a patch result can be checked inline:
        // ApplyPatch(...).ThrowIfError().
        if (errorCode != 0) // 0 = XD3_SUCCESS
        {
            string message = GetErrorDescription(errorCode);
            throw new XDelta3Exception(errorCode, message);
        }
    }

} // Fin de la classe XDelta3
