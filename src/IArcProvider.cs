namespace App
{
    /// <summary>
    /// Marks a class that keeps a circular arc.
    /// </summary>
    public interface IArcProvider
    {
    }
}
