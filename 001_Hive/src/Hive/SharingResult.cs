namespace Hive
{
    public enum SharingResult
    {
        None = 0,
        Ok = 1,
        Cancelled = 2,
        Failed = 3,

        /// <summary>
        /// Данный функционал не поддерживается для текузей платформы
        /// </summary>
        NotSupported = 100,
        
        /// <summary>
        /// Пустой запрос
        /// </summary>
        EmptyRequest = 101,

        /// <summary>
        /// Отказ пользователя в доступе к необходимому сервису
        /// </summary>
        Unauthorized = 102,

        /// <summary>
        /// Отказ пользователя в доступе к памяти телефона
        /// </summary>
        PermissionDenied = 103,
    }

    public delegate void SharingResultDelegate(SharingResult result);
}
