/*
 * Contract for a command object run through its single Excute method.
 */
namespace Kingdee.ERP.BI.Common
{
    public interface ICommand
    {
        void Excute();
    }
}
