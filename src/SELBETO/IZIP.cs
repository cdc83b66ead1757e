/*
 * Declares a zip tool: compress and decompress progress, the current zip name, temp and zip paths,
 * a CompressMulti success flag, SelectZipFolder and SelectUnzipFile returning strings, and
 * GetZipList building ZipFileInfo entries for a path.
 */
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 压缩/解压接口
    /// </summary>
    public interface IZIP
    {
        float GetSaveProcess { get; }

        float GetDecompProcess { get; }

        string GetCurZipFileName { get; }

        string LoadZipTempPath { get; set; }

        string ZipPath { get; set; }

        bool CompressMultiSuccess { get; set; }

        void Init();

        string SelectZipFolder();

        void CompressMulti();

        string SelectUnzipFile();

        void Decompression();

        List<ZipFileInfo> GetZipList(string path, List<ZipFileInfo> childPath = null);

        void Clear();
    }
}
