using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Storage kept in the file FileName.txt in FolderPath, persistentDataPath unless set. With
/// IsNeedSaveToBackUpFile each save also writes FileName.backup.txt, and a load falls back to it
/// when the main file is missing or damaged.
/// </summary>
public class BinaryStorage : StorageBase
{
    private const string FileExtension = ".txt";
    private const string BackUpFileExtension = ".backup.txt";
    private const string ResourcesFolderName = "Resources/";

    private readonly string _fileName;

    public string FolderPath;

    public bool IsNeedSaveToBackUpFile;

    public BinaryStorage(string fileName = "Storage")
    {
        _fileName = fileName;
        FolderPath = Application.persistentDataPath;
    }

    /// <summary>
    /// With isCanLoadFromResources, a FolderPath inside a Resources folder whose file is not on
    /// disk (a built game packs that folder) is read through Resources instead.
    /// </summary>
    public bool Load(bool isCanLoadFromResources = false)
    {
        if (LoadFromFile(FilePath) || (IsNeedSaveToBackUpFile && LoadFromFile(BackUpFilePath)))
        {
            return true;
        }

        int resourcesFolderIndex = FolderPath.Replace('\\', '/').LastIndexOf(ResourcesFolderName, StringComparison.Ordinal);
        if (isCanLoadFromResources && resourcesFolderIndex >= 0)
        {
            string resourcePath = FolderPath.Substring(resourcesFolderIndex + ResourcesFolderName.Length) + "/" + _fileName;
            TextAsset asset = Resources.Load<TextAsset>(resourcePath);
            return asset != null && LoadFromBytes(asset.bytes);
        }
        return false;
    }

    public bool Save()
    {
        try
        {
            byte[] bytes = ToBytes();
            Directory.CreateDirectory(FolderPath);
            File.WriteAllBytes(FilePath, bytes);
            if (IsNeedSaveToBackUpFile)
            {
                File.WriteAllBytes(BackUpFilePath, bytes);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError("BinaryStorage can't save " + FilePath + ": " + exception.Message);
            return false;
        }
        IsAvaliable = true;
        return true;
    }

    private bool LoadFromFile(string path)
    {
        if (!File.Exists(path))
        {
            Clear();
            return false;
        }
        return LoadFromBytes(File.ReadAllBytes(path));
    }

    private string FilePath
    {
        get { return Path.Combine(FolderPath, _fileName + FileExtension); }
    }

    private string BackUpFilePath
    {
        get { return Path.Combine(FolderPath, _fileName + BackUpFileExtension); }
    }
}
