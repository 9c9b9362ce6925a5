/*
 * Exception thrown by Memory_Administrator when Push finds the stack full or Pop finds it empty.
 */
namespace EvraLix.Commet {
    internal class StackOutOfBoundsException:System.Exception {
        public StackOutOfBoundsException() {}
    }
}
