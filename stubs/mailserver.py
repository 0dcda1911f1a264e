#!/usr/bin/env python3
# Stand-in for the site's mail server (SMTP + POP3), used by the start and test commands.
# SMTP stores each accepted message once per recipient as DIR/<address>/<unique>.eml;
# POP3 serves DIR/<user>/ to the one account given by --user/--password.
import argparse, os, re, signal, socketserver, sys, threading, time, uuid


def box(name):
    return os.path.join(args.dir, re.sub(r"[^\w@.+-]", "_", name.strip().lower()).lstrip("."))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = daemon_threads = True


class Base(socketserver.StreamRequestHandler):
    def send(self, s):
        self.wfile.write(s.encode("latin-1") + b"\r\n")

    def commands(self):
        for raw in self.rfile:
            cmd, _, arg = raw.decode("latin-1").strip().partition(" ")
            yield cmd.upper(), arg.strip()


class Smtp(Base):
    def handle(self):
        self.send("220 localhost SMTP ready")
        rcpt = []
        for cmd, arg in self.commands():
            reply = "250 OK"
            if cmd == "EHLO":
                reply = "250-localhost\r\n250 8BITMIME"
            elif cmd in ("MAIL", "RSET"):
                rcpt = []
            elif cmd == "RCPT":
                m = re.search(r"<([^>]*)>", arg)
                rcpt.append(m.group(1) if m else arg[3:])
            elif cmd == "DATA" and rcpt:
                self.send("354 End with <CRLF>.<CRLF>")
                data = []
                for line in self.rfile:
                    if line.rstrip(b"\r\n") == b".":
                        break
                    data.append(line[1:] if line.startswith(b".") else line)
                for r in rcpt:
                    os.makedirs(box(r), exist_ok=True)
                    f = os.path.join(box(r), "%d-%s" % (time.time_ns(), uuid.uuid4().hex[:6]))
                    with open(f + ".tmp", "wb") as o:
                        o.write(b"".join(data))
                    os.replace(f + ".tmp", f + ".eml")
                rcpt = []
            elif cmd == "QUIT":
                return self.send("221 Bye")
            elif cmd not in ("HELO", "NOOP"):
                reply = "503 Bad sequence" if cmd == "DATA" else "502 Not implemented"
            self.send(reply)


class Pop3(Base):
    def handle(self):
        self.send("+OK POP3 ready")
        user, msgs, dele = None, None, set()
        for cmd, arg in self.commands():
            reply = "+OK"
            i = int(arg) - 1 if arg.isdigit() else -1
            if i >= len(msgs or []) or i in dele:
                i = -1
            if cmd == "QUIT":
                for i in dele:
                    os.path.exists(msgs[i]) and os.remove(msgs[i])
                return self.send("+OK Bye")
            if cmd == "CAPA":
                reply = "+OK\r\nUSER\r\nUIDL\r\n."
            elif msgs is None:
                if cmd == "USER":
                    user = arg
                elif cmd == "PASS" and user == args.user and arg == args.password:
                    d = box(user)
                    msgs = sorted(os.path.join(d, f) for f in os.listdir(d) if f.endswith(".eml")) if os.path.isdir(d) else []
                else:
                    reply = "-ERR authentication failed"
            elif cmd == "STAT":
                live = [m for n, m in enumerate(msgs) if n not in dele]
                reply = "+OK %d %d" % (len(live), sum(map(os.path.getsize, live)))
            elif cmd in ("LIST", "UIDL"):
                val = lambda n: os.path.getsize(msgs[n]) if cmd == "LIST" else os.path.basename(msgs[n])
                if not arg:
                    reply = "\r\n".join(["+OK"] + ["%d %s" % (n + 1, val(n)) for n in range(len(msgs)) if n not in dele] + ["."])
                else:
                    reply = "-ERR no such message" if i < 0 else "+OK %d %s" % (i + 1, val(i))
            elif cmd == "RETR" and i >= 0:
                with open(msgs[i], "rb") as f:
                    lines = f.read().splitlines()
                self.wfile.write(b"+OK\r\n" + b"".join((b"." if l[:1] == b"." else b"") + l + b"\r\n" for l in lines))
                reply = "."
            elif cmd == "DELE" and i >= 0:
                dele.add(i)
            elif cmd == "RSET":
                dele.clear()
            elif cmd != "NOOP":
                reply = "-ERR"
            self.send(reply)


if __name__ == "__main__":
    p = argparse.ArgumentParser()
    for o in ("--smtp", "--pop3"):
        p.add_argument(o, type=int, required=True)
    for o in ("--dir", "--user", "--password"):
        p.add_argument(o, required=True)
    args = p.parse_args()
    servers = [Server(("127.0.0.1", args.smtp), Smtp), Server(("127.0.0.1", args.pop3), Pop3)]
    for s in servers:
        threading.Thread(target=s.serve_forever, daemon=True).start()
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    try:
        while True:
            time.sleep(3600)
    except (SystemExit, KeyboardInterrupt):
        for s in servers:
            s.shutdown()
            s.server_close()
