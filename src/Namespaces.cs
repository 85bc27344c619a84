// The game's namespaces that UtilConstants imports and that hold no class of their own yet.
namespace message { }
namespace assets { }
namespace cage { }
namespace item { }
namespace constants { }
namespace sizeUtil { }
namespace anim { }
// Imported by manager/TutorialManager (frisbee) and TutorialBubble (utils).
namespace frisbee { }
namespace utils { }
namespace core { }
// Imported by the ad scripts (AdIconScript, AdDialogScript, AdImagesDataLoader).
namespace anims { }
// Imported by ChatMessageItem and CageUpgradeItem.
namespace DataParser { }
// Imported by BuyFeathersDialog.
namespace util.order { }
