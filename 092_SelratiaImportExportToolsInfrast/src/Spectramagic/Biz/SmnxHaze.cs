/*
 * Stores a count and a double array, null until assigned.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxHaze
{
    public int HazeCount { get; set; }
    public double[] HazeRef { get; set; }
}
