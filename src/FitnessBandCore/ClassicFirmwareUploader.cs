namespace FitnessBandCore
{
    using System.Threading.Tasks;

    public class ClassicFirmwareUploader
    {
        public static async Task EnableDfuMode(FitnessBandService connection)
        {
            await Task.Delay(6500); // This is done to give the existing communication time to finish

            if (connection.IsConnected())
            {
                connection.SendBytesToFitnessBand(FitnessBandConsts.CLASSIC_DFU_MODE);
            }
        }
    }
}
