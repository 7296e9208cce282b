/*
 * Contract for taking a photo with the given options, returning a string result.
 */
namespace DriverAssistant.Mobile.Interfaces
{
     using System.Threading.Tasks;
     using DriverAssistant.Mobile.Models;

     public interface IImageCapture
     {
         Task<string> TakePhotoAsync(StoreCameraMediaOptionsModel options);
     }
}
