/*
 * Declares a set of storages together with their storage file definitions.
 */
using System.Collections.Generic;
using Hive.IO.Storages;

namespace Hive
{
    public interface IStorageDeclarator
    {
        IEnumerable<IStorage> GetStorages();
        IEnumerable<IStorageFileDefinition> GetStorageFileDefinitions();
    }
}
