/*
 * Only two stages exist, Pre and During; the four other names are aliases of these values.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public enum ComponentStageType
    {
        Pre = 0,

        During = 1,

        StopArrive = Pre,

        PreLoad = Pre,

        StopDepart = During,

        DuringLoad = During   
    }
}
