// Stands in for the namespaces src/ imports but uses nothing from (PlayMaker, Uniject and others).
// C# only knows a namespace that holds a type, so each gets one internal placeholder and nothing else.
namespace HutongGames.PlayMaker { internal class Placeholder { } }
namespace DummiesMan { internal class Placeholder { } }
namespace Uniject { internal class Placeholder { } }
namespace CustomRichText { internal class Placeholder { } }
namespace Candlelight { internal class Placeholder { } }
namespace Candlelight.TripleMatch { internal class Placeholder { } }
namespace GalsafenModule { internal class Placeholder { } }
