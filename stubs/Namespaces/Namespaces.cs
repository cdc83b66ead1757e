// Stand-in for namespaces that the project's files import and take nothing from (third-party
// packages, the Loxodon parts it doesn't use, Unity namespaces, UnityEditor). A namespace only
// exists with a type in it, so each holds one internal placeholder type.

namespace PureMVC.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace PureMVC.Patterns
{
    internal static class NamespaceMarker
    {
    }
}

namespace DigitalOpus.MB.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace NeoFPS
{
    internal static class NamespaceMarker
    {
    }
}

namespace xasset
{
    internal static class NamespaceMarker
    {
    }
}

namespace LuaInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace DragonBones
{
    internal static class NamespaceMarker
    {
    }
}

namespace FD.Global
{
    internal static class NamespaceMarker
    {
    }
}

namespace DemoSubPackage.Example1
{
    internal static class NamespaceMarker
    {
    }
}

namespace LoxodonResources
{
    internal static class NamespaceMarker
    {
    }
}

namespace EnhancedScrollerDemos.ProLoop
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Binding
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Binding.Builder
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Messaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Observables
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Interactivity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Locale
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Agents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Async
{
    internal static class NamespaceMarker
    {
    }
}

namespace Loxodon.Framework.Menus
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Animations
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEditor
{
    internal static class NamespaceMarker
    {
    }
}

// Namespaces of the project's own that files import, though every name those files use from
// them is the project's own type in SELBETO (IButtonInfo, UIViewNames, ManagerEvents, DataTag,
// ConfigPATH, LMRequest).
namespace kernal
{
    internal static class NamespaceMarker
    {
    }
}

namespace LX.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace SOLNEREX.VRDRMU.Config
{
    internal static class NamespaceMarker
    {
    }
}

namespace Eye
{
    internal static class NamespaceMarker
    {
    }
}
