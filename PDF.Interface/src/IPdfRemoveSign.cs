/*
 * Declares the contract for components that can undo signatures, one at a time or all at once.
 */
namespace PDF.Interface
{
    /// <summary>
    /// 可撤销签章的组件接口
    /// </summary>
    public interface IPdfRemoveSign
    {
        bool RemoveLastSignature();

        bool RemoveAllSignatures();
    }
}
