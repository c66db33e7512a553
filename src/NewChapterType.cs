/// No idea where this is set
/// To Replace With Native: != 'None' - gets called when the chapter should be started by unity script
/// Determines which ChapterDescription (WalkInChapter or InitialChapter) is loaded onto the ChapterController script
/// - Done by chapterCompleteCanvasController script
/// - If state is none, InitialChapterDescription is loaded by default
public enum NewChapterType { Current, Next, Previous, None };
