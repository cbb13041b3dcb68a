/*
 * Contract for an entity identified by Guid that writes itself into a DataRow.
 */
using System;
using System.Data;

namespace Kingdee.ERP.BI.Common
{
    public interface IEntry
    {
        Guid ID { get; }
        void CopyTo(DataRow dataRow);
    }
}
