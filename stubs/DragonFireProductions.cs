// Stand-in of an input package that two scripts import but call nothing from.
namespace DragonFireProductions.InputSystem { }
