/*
 * Contract for producing a command's bytes from input bytes.
 */
namespace TCPListener.Statements
{
    public interface IStatement
    {
        byte[] GetCommandInByteArray(byte[] input);
    }
}
