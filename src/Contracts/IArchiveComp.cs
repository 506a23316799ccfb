/*
 * Declares reading archive months, either the whole list or one by month and year.
 */
using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.Components.Contracts
{
    public interface IArchiveComp
    {
        List<ArchiveMonth> Get();
        ArchiveMonth Get(int month, int year);
    }
}
