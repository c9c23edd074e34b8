/*
 * Declares read-only string properties for a file item's full path and its component parts.
 */
namespace Quarizo.Model
{
  public interface IFileItem
  {
    string FullPath { get; }
    string Drive { get; }
    string FilePath { get; }
    string FileName { get; }
    string FileExtension { get; } 
    string Path { get; }
  }
}
