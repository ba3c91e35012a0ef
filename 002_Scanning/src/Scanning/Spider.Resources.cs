/*
 * Declares three internal enums, for link scope, page attributes and status code groups, each
 * valued from zero in declaration order.
 */
namespace Scanning
{
	internal enum LinkScope
	{
		Internal,
		External
	}

	internal enum PageAttribute
	{
		Host,
		StatusCode,
		ContentType,
		Protocol,
		RobotsTxt,
		MetaRobots,
		XRobotsTag,
		Level
	}

	internal enum StatusCodeGroup
	{
		MissingOrEmpty,
		Informational_1xx,
		Success_2xx,
		Redirection_3xx,
		ClientError_4xx,
		ServerError_5xx,
		Unassigned_xxx,
		OtherStatusCode,
		LevelMore10
	}
}
