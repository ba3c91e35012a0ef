/*
 * Three link error kinds: ImgWithoutAlt at zero, BadUriFormat at one and RelNotFollow at two.
 */
namespace VelneRio.Models.Types {
    enum LinkErrorType {
        ImgWithoutAlt,
        BadUriFormat,
        RelNotFollow
    }
}
