"""Reads the test runner's tries for tests/run.

skip LOG...: the -nomethod arguments that leave out the methods whose every case finished in the tries' logs.
count DIR:   prints a line "FAILED name - message" a failed test and the closing line "N passed, N failed,
             N skipped", each test counted once: the last try's results.xml, over what the logs before it gave;
             where no try wrote results, a test the last try started and did not finish, and each test case
             it did not reach, counts as failed (as an error of the assembly's does).  Exits 1 when a test failed.
"""
import glob, os, re, sys
import xml.etree.ElementTree as ET

LINE = re.compile(r"^    (\S.*) \[(STARTING|FINISHED|FAIL|SKIP)\]")


def read(log):
    """name -> [state, result, message] of one try's log, in the order the tests started."""
    tests, lines = {}, open(log, errors="replace").read().splitlines()
    for i, line in enumerate(lines):
        m = LINE.match(line)
        if not m:
            continue
        name, what = m.groups()
        test = tests.setdefault(name, ["started", "Pass", ""])
        if what == "FINISHED":
            test[0] = "finished"
        elif what in ("FAIL", "SKIP"):
            test[1] = "Fail" if what == "FAIL" else "Skip"
            test[2] = lines[i + 1].strip() if i + 1 < len(lines) else ""
    return tests


def method(name):
    return name.split("(", 1)[0]


def merged(logs):
    tests = {}
    for log in logs:
        tests.update(read(log))
    return tests


def skip(logs):
    tests, methods = merged(l for l in logs if os.path.exists(l)), {}
    for name, (state, _, _) in tests.items():
        methods[method(name)] = methods.get(method(name), True) and state == "finished"
    for name, done in methods.items():
        if done:
            print("-nomethod")
            print(name)


def count(out):
    logs = sorted(glob.glob(os.path.join(out, "log*")), key=lambda l: int(l[len(out) + 4:] or 0))
    results = os.path.join(out, "results.xml")
    tests = {n: t[1:] for n, t in merged(logs[:-1]).items() if t[0] == "finished"}
    if os.path.exists(results) and os.path.getsize(results):
        for x in ET.parse(results).getroot().iter("test"):
            m = x.find("failure/message")
            tests[x.get("name")] = [x.get("result"), (m.text or "").split("\\n")[0].strip() if m is not None else ""]
        other = sum(int(a.get("errors", 0)) for a in ET.parse(results).getroot().findall("assembly"))
    else:
        last = read(logs[-1]) if logs else {}
        for name, (state, result, message) in last.items():
            tests[name] = [result, message] if state == "finished" else ["Fail", "unfinished: the runner ended in it"]
        found = re.search(r"Discovered: .*\(found (\d+)", open(logs[-1]).read()) if logs else None
        other = int(found.group(1)) - len({method(n) for n in last}) if found else 0
        print("no try gave results: %d test cases not reached count as failed" % other)
    for name, (result, message) in tests.items():
        if result == "Fail":
            print("FAILED", name, "-", (message.splitlines() or [""])[0][:300])
    n = lambda r: sum(1 for t in tests.values() if t[0] == r)
    print(f"{n('Pass')} passed, {n('Fail') + other} failed, {n('Skip')} skipped")
    sys.exit(1 if n("Fail") + other else 0)


if __name__ == "__main__":
    skip(sys.argv[2:]) if sys.argv[1] == "skip" else count(sys.argv[2])
