namespace Valsara.Extensions
{
    // Imported by the slot layouts, ItemsProvider and MergeSlotsController; the extensions they use
    // live in the global NullExtensions, so this namespace holds nothing.
}
