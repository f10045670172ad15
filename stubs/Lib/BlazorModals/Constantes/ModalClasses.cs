// Stand-in for BlazorModals: the classes a modal can take.
namespace BlazorModals.Constantes;

public static class ModalClasses
{
    public const string FullScreenModal = "modal-fullscreen";
}
