/// <summary>
/// Pooled object that brings a wave of bots; WaveGenerator calls Generate with the wave's count.
/// </summary>
public interface IWaveGenerator
{
    void Generate(int count);
}
