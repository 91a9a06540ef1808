namespace Selratia.Icc;

public class MyCharBufferHandler
{
    private MyCharBuffer b;
    private readonly uint size;
    
    public MyCharBufferHandler()
    {
        size = 255u;
    }

    public uint Size()
    {
        return size;
    }
}
