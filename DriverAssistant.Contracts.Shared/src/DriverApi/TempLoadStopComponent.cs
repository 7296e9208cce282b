/*
 * Empty concrete subclass of abstract LoadStopComponent, giving response lists an instantiable
 * type.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.DriverApi
{
	public class TempLoadStopComponent : LoadStopComponent
	{
	}
}
