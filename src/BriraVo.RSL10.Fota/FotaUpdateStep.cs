/*
 * Declares two enums: the ordered steps of a firmware-over-the-air update, and status codes where
 * zero is success, positive values are specific rejections and negative values are general or
 * identity errors.
 */
namespace BriraVo.RSL10.Fota
{
    public enum FotaUpdateStep
    {
        Initialize,
        Establish,
        UpdateFotaImage,
        UpdateAppImage,
        RebootToBootloader,
        Finished
    }

    public enum FotaStatus
    {
        Success = 0,
        IncompatibleDeviceId = 1,
        IncompatibleBuildId = 2,
        WrongImageSize = 3,
        FlashStorageError = 4,
        InvalidSignature =  5,
        InvalidStartAddress = 6,
        GeneralError = -1,
        DeviceIdMismatch = -2
    }

}
