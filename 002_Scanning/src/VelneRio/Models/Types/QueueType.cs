/*
 * Two queue kinds: Simple is zero and so is the default, and IncomingLinks is one.
 */
namespace VelneRio.Models.Types {
    enum QueueType {
        Simple,
        IncomingLinks
    }
}
