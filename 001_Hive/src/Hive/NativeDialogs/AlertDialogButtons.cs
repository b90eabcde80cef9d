namespace Hive.NativeDialogs
{
    /// <summary>
    /// Кнопки, отображаемые в диалоге
    /// </summary>
    public enum AlertDialogButtons
    {
        Ok = 0,
        OkCancal = 1,
        YesNo = 2,
        YesNoCancel = 3,
    }
}
