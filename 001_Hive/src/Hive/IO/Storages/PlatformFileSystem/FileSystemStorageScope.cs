namespace Hive.IO.Storages.PlatformFileSystem
{
    /// <summary>
    /// Уровень файговой системы,  на котором находится хранилище
    /// </summary>
    public enum FileSystemStorageScope
    {
        /// <summary>
        /// Отсутствует
        /// </summary>
        None = 0,

        /// <summary>
        /// Внутренний
        /// </summary>
        Internal,

        /// <summary>
        /// Внешний (карта памяти)
        /// </summary>
        External,

        /// <summary>
        /// Родное (для андроида это хенухам)
        /// </summary>
        Native
    }
}
